/*
 * Checks the flags Kolumna derives from its column type and value type, the defaults set by the
 * full constructor, name copying from a chosen attribute, and the change notifications.
 */
using System.Collections.Generic;
using DaneKolDoZestBlok;
using Xunit;

namespace Testy
{
    public class KolumnaTesty
    {
        [Fact]
        public void PelnyKonstruktorUstawiaDomyslneIWypelniaObaFiltry()
        {
            // A Formula Double column is expected to start with precision 2, multiplier 1,
            // descending sort, and both filter lists equal to the given list.
            Kolumna k = new Kolumna(eTypDanychWKolumnie.Formula, eTypZmiennej.Double, new List<string> { "a", "b" }, "A1*2", "DLUGOSC");

            Assert.Equal("A1*2", k.Formula);
            Assert.Equal("DLUGOSC", k.NazwaAtrybutu);
            Assert.Equal(2, k.Dokladnosc);
            Assert.Equal(1, k.Mnoznik);
            Assert.Equal(eKierunekSortowania.Malejacy, k.KierunekSortowania);
            Assert.Equal(new[] { "a", "b" }, k.LstFiltrStringiAll);
            Assert.Equal(new[] { "a", "b" }, k.LstFiltrStringiPoFiltrowaniu);
            Assert.True(k.CzyFormula && k.CzyAtrybutLubFormula && k.CzySortowac && k.CzyDokladnosc);
            Assert.False(k.CzyAtrybut || k.BCzyFiltr);
            // The formula is kept only for Formula columns.
            Assert.Equal("", new Kolumna(eTypDanychWKolumnie.Atrybut, eTypZmiennej.Double, new List<string>(), "A1*2").Formula);
        }

        [Fact]
        public void TypKolumnyUstawiaFlagi()
        {
            Kolumna k = new Kolumna(eTypDanychWKolumnie.Pusta, eTypZmiennej.String, new List<string>());

            // Switching to Formula must also force the value type from String to Double.
            k.TypDanychWKolumnie = eTypDanychWKolumnie.Formula;
            Assert.Equal(eTypZmiennej.Double, k.TypZmiennej);
            Assert.True(k.CzyFormula && k.CzyAtrybutLubFormula && k.CzySortowac && k.CzyDokladnosc);
            Assert.False(k.CzyAtrybut);

            k.TypDanychWKolumnie = eTypDanychWKolumnie.Atrybut;
            Assert.True(k.CzyAtrybut && k.CzyAtrybutLubFormula && k.CzySortowac);
            Assert.False(k.CzyFormula);

            // An empty column clears every attribute, formula and sort flag.
            k.TypDanychWKolumnie = eTypDanychWKolumnie.Pusta;
            Assert.False(k.CzyAtrybut || k.CzyFormula || k.CzyAtrybutLubFormula || k.CzySortowac);
        }

        [Fact]
        public void TypStringZabieraMnoznikIDokladnosc()
        {
            Kolumna k = new Kolumna(eTypDanychWKolumnie.Atrybut, eTypZmiennej.Double, new List<string>());
            Assert.True(k.CzyMnoznik && k.CzyDokladnosc);

            // A String value type turns off the multiplier and precision even for an attribute
            // column.
            k.TypZmiennej = eTypZmiennej.String;
            Assert.False(k.CzyMnoznik || k.CzyDokladnosc);
        }

        [Fact]
        public void WybranyAtrybutKopiujeNazwe()
        {
            Kolumna k = new Kolumna();
            // Setting the chosen attribute is expected to copy its Nazwa into NazwaAtrybutu.
            k.WybranyAtrybut = new Atrybut { IDAtrybutu = "A1", Nazwa = "DLUGOSC" };
            Assert.Equal("DLUGOSC", k.NazwaAtrybutu);
        }

        [Fact]
        public void ZmianaWywolujePropertyChangedRazZNazwa()
        {
            Kolumna k = new Kolumna();
            List<string> nazwy = new List<string>();
            k.PropertyChanged += (s, e) => nazwy.Add(e.PropertyName);

            k.Naglowek1 = "Dlugosc";
            // Exactly one event is expected, so a setter that also raised events for dependent
            // properties would fail this test.
            Assert.Equal(new[] { "Naglowek1" }, nazwy);
        }
    }
}
