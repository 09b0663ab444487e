/*
 * Runs the column library from the console. It prints the saved file path, column name and window
 * position read from the registry, then loads the column set from the first argument or that path,
 * starting empty if nothing loads. If a column type is given, it appends one new Double column
 * with the optional formula. It prints every column's flags, writes the set back to the same file,
 * and prints one translation key under two cultures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DaneKolDoZestBlok;

namespace Przyklad
{
    /// <summary>
    /// Does with the library what the column editor does, without the window:
    /// Przyklad.exe [plik.xml] [Pusta|Atrybut|Formula] [formula]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string sciezka = Rejestry.CzytajSciezkeDoPlikuWRejestrach();
            Console.WriteLine("Plik w rejestrze: " + sciezka);
            Console.WriteLine("Kolumna w rejestrze: " + Rejestry.CzytajNAzweKolumnyWRejestrach());
            Console.WriteLine("Okno top: " + Rejestry.CzytajOKNOTopWRejestrach());
            Console.WriteLine("Okno left: " + Rejestry.CzytajOKNOLeftWRejestrach());

            // With no arguments the registry path is used, which reads as "" when the registry has
            // no value.
            string plik = args.Length > 0 ? args[0] : sciezka;
            KolekcjaKolumn kolekcja = Serializer.DeserializeXMLFileToObject<KolekcjaKolumn>(plik);
            if (kolekcja == null)
            {
                Console.WriteLine("Brak zestawu kolumn w pliku \"" + plik + "\", zaczynam pusty.");
                kolekcja = new KolekcjaKolumn();
            }

            if (args.Length > 1)
            {
                // Enum.Parse matches the member names Pusta, Atrybut or Formula by case and throws
                // on any other text.
                eTypDanychWKolumnie typ = (eTypDanychWKolumnie)Enum.Parse(typeof(eTypDanychWKolumnie), args[1]);
                Kolumna kolumna = new Kolumna(typ, eTypZmiennej.Double, new List<string>(), args.Length > 2 ? args[2] : "");
                // The ID is the column's index, so with three columns already loaded the new one
                // gets Kol4.
                kolumna.IDKolumny = (eIDKolumny)kolekcja.LstKolumna.Count;
                kolekcja.LstKolumna.Add(kolumna);
            }

            Console.WriteLine("ID | typ | zmienna | formula | CzyAtrybut | CzyFormula | CzyMnoznik | CzyDokladnosc | CzySortowac");
            foreach (Kolumna k in kolekcja.LstKolumna)
            {
                Console.WriteLine(string.Join(" | ", k.IDKolumny, k.TypDanychWKolumnie, k.TypZmiennej, k.Formula,
                    k.CzyAtrybut, k.CzyFormula, k.CzyMnoznik, k.CzyDokladnosc, k.CzySortowac));
            }
            // The save happens even when the set started empty, so the file is created or
            // replaced.
            Serializer.SerializeObjectToXMLFile(kolekcja, plik);

            // The same key is printed under two cultures to show the output following
            // CurrentCulture.
            TranslationSource.Instance.CurrentCulture = CultureInfo.InvariantCulture;
            Console.WriteLine(TranslationSource.Translate("Kalkulator"));
            TranslationSource.Instance.CurrentCulture = new CultureInfo("en");
            Console.WriteLine(TranslationSource.Translate("Kalkulator"));
        }
    }
}
