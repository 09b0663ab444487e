/*
 * Round-trips column sets through XML files and strings. The tests cover an overwrite with a
 * shorter file, a failed save that keeps the old file, and null results for a missing file, an
 * empty name or the wrong root element. DajKolekcje builds sets whose columns cycle through the
 * three column types, and DajPlik gives each test its own temporary path.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using DaneKolDoZestBlok;
using Xunit;

namespace Testy
{
    public class SerializerTesty
    {
        private static KolekcjaKolumn DajKolekcje(int ileKolumn)
        {
            KolekcjaKolumn kol = new KolekcjaKolumn();
            kol.LstAtrybutow.Add(new Atrybut { IDAtrybutu = "A1", Nazwa = "DLUGOSC", Wartosc = "12,5" });
            for (int i = 0; i < ileKolumn; i++)
            {
                // i % 3 cycles Pusta, Atrybut, Formula, and only Pusta columns are String; for i =
                // 2 this gives a Formula Double column with filter "w2", formula "A1*2" and
                // attribute name "ATR2".
                Kolumna k = new Kolumna((eTypDanychWKolumnie)(i % 3), i % 3 == 0 ? eTypZmiennej.String : eTypZmiennej.Double, new List<string> { "w" + i }, "A1*" + i, "ATR" + i);
                k.IDKolumny = (eIDKolumny)i;
                // Each column gets its own one-item attribute list, separate from the set's list.
                k.LstAtrybutow = new ObservableCollection<Atrybut> { new Atrybut { IDAtrybutu = "A1", Nazwa = "DLUGOSC" } };
                kol.LstKolumna.Add(k);
            }
            return kol;
        }

        private static string DajPlik()
        {
            // A random name under the temp folder; the file does not exist until something writes
            // it.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
        }

        [Fact]
        public void ZapisanyPlikWczytujeSieZTymiSamymiWartosciami()
        {
            string plik = DajPlik();
            try
            {
                KolekcjaKolumn kol = DajKolekcje(3);
                // Column 1 gets a chosen attribute, so the check below can show that its ID
                // survives the round trip.
                kol.LstKolumna[1].WybranyAtrybut = kol.LstAtrybutow[0];
                Serializer.SerializeObjectToXMLFile(kol, plik);

                KolekcjaKolumn wczytana = Serializer.DeserializeXMLFileToObject<KolekcjaKolumn>(plik);

                Assert.Equal(eTypDanychWKolumnie.Formula, wczytana.LstKolumna[2].TypDanychWKolumnie);
                // Column 2 is a Formula column, so its formula is kept and can be checked after
                // loading.
                Assert.Equal("A1*2", wczytana.LstKolumna[2].Formula);
                Assert.Equal("A1", wczytana.LstKolumna[1].WybranyAtrybut.IDAtrybutu);
                // Every other value: the loaded set writes the same XML as the saved one.
                Assert.Equal(new Serializer().Serialize(kol), new Serializer().Serialize(wczytana));
            }
            finally { File.Delete(plik); }
        }

        [Fact]
        public void KrotszyZestawZapisanyNaDluzszyPlikWczytujeSie()
        {
            string plik = DajPlik();
            try
            {
                Serializer.SerializeObjectToXMLFile(DajKolekcje(6), plik);
                // The second save is much shorter, so any bytes left over from the six-column file
                // would break the load.
                Serializer.SerializeObjectToXMLFile(DajKolekcje(1), plik);

                Assert.Single(Serializer.DeserializeXMLFileToObject<KolekcjaKolumn>(plik).LstKolumna);
            }
            finally { File.Delete(plik); }
        }

        [Fact]
        public void NieudanyZapisZglaszaBladIZostawiaStaryPlik()
        {
            string plik = DajPlik();
            try
            {
                // The two-column file written here is the one that must survive the failed save.
                Serializer.SerializeObjectToXMLFile(DajKolekcje(2), plik);
                KolekcjaKolumn zla = DajKolekcje(1);
                // A name cut in the middle of a surrogate pair cannot be written as XML.
                zla.LstAtrybutow[0].Nazwa = "DLUGOSC \uD83D";

                // Any exception type passes, but the save must not fail silently.
                Assert.ThrowsAny<System.Exception>(() => Serializer.SerializeObjectToXMLFile(zla, plik));
                Assert.Equal(2, Serializer.DeserializeXMLFileToObject<KolekcjaKolumn>(plik).LstKolumna.Count);
            }
            finally { File.Delete(plik); File.Delete(plik + ".tmp"); }
        }

        [Fact]
        public void BrakPlikuInnyXmlIPustaNazwaDajaNull()
        {
            string plik = DajPlik();
            try
            {
                // A file that was never created and an empty path must both give null rather than
                // throw.
                Assert.Null(Serializer.DeserializeXMLFileToObject<KolekcjaKolumn>(plik));
                Assert.Null(Serializer.DeserializeXMLFileToObject<KolekcjaKolumn>(""));
                // This is well-formed XML with a different root, so it must also give null.
                File.WriteAllText(plik, "<?xml version=\"1.0\"?><Inne><A>1</A></Inne>");
                Assert.Null(Serializer.DeserializeXMLFileToObject<KolekcjaKolumn>(plik));
            }
            finally { File.Delete(plik); }
        }

        [Fact]
        public void SerializeIDeserializeNaTekscie()
        {
            // The instance methods work on strings, with no file involved.
            Serializer ser = new Serializer();
            string xml = ser.Serialize(DajKolekcje(2));

            KolekcjaKolumn wczytana = ser.Deserialize<KolekcjaKolumn>(xml);

            Assert.Contains("<KolekcjaKolumn", xml);
            Assert.Equal(eTypDanychWKolumnie.Atrybut, wczytana.LstKolumna[1].TypDanychWKolumnie);
            Assert.Equal("ATR1", wczytana.LstKolumna[1].NazwaAtrybutu);
        }
    }
}
