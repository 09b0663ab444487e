/*
 * Tests the registry readers against a key under the current user: stored strings come back as
 * written, defaults appear when the key is absent, and the window top is parsed in the thread's
 * culture. Each test deletes the key in finally, and DeleteSubKeyTree with false does not throw
 * when the key is already gone.
 */
using System.Globalization;
using System.Threading;
using DaneKolDoZestBlok;
using Microsoft.Win32;
using Xunit;

namespace Testy
{
    /// <summary>
    /// The registry key and the thread's culture are shared, so these tests do not run in
    /// parallel with the translation tests.
    /// </summary>
    [Collection("Wspolny stan")]
    public class RejestryTesty
    {
        private const string Klucz = @"SOFTWARE\CAD_ZestawienieBlokow\Dane";

        [Fact]
        public void ZapisaneWartosciSaOdczytywane()
        {
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Klucz))
                {
                    rk.SetValue("sciezkaDoPliku", "/tmp/kolumny.xml");
                    rk.SetValue("nazwaKolumny", "Kol3");
                    rk.SetValue("oknoTop", "120");
                    // A negative left position must come back as -40, not be clamped.
                    rk.SetValue("oknoLeft", "-40");
                }
                Assert.Equal("/tmp/kolumny.xml", Rejestry.CzytajSciezkeDoPlikuWRejestrach());
                Assert.Equal("Kol3", Rejestry.CzytajNAzweKolumnyWRejestrach());
                Assert.Equal(120, Rejestry.CzytajOKNOTopWRejestrach());
                Assert.Equal(-40, Rejestry.CzytajOKNOLeftWRejestrach());
            }
            finally { Registry.CurrentUser.DeleteSubKeyTree(Klucz, false); }
        }

        [Fact]
        public void BezWartosciSaDomyslne()
        {
            // Removing the key first makes the defaults come from an absent key rather than from
            // values left by another test.
            Registry.CurrentUser.DeleteSubKeyTree(Klucz, false);
            try
            {
                Assert.Equal("", Rejestry.CzytajSciezkeDoPlikuWRejestrach());
                // The default column name is Kol1, the first member of eIDKolumny.
                Assert.Equal("Kol1", Rejestry.CzytajNAzweKolumnyWRejestrach());
                Assert.Equal(0, Rejestry.CzytajOKNOTopWRejestrach());
                Assert.Equal(0, Rejestry.CzytajOKNOLeftWRejestrach());
            }
            finally { Registry.CurrentUser.DeleteSubKeyTree(Klucz, false); }
        }

        [Fact]
        public void OknoTopCzytaneWBiezacejKulturze()
        {
            CultureInfo poprzednia = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Polish formatting uses a comma as the decimal separator, so "12,5" parses as
                // 12.5 only when this culture is active.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Klucz))
                {
                    rk.SetValue("oknoTop", "12,5");
                }
                Assert.Equal(12.5, Rejestry.CzytajOKNOTopWRejestrach());
            }
            finally
            {
                // Restoring the culture keeps later tests on the same thread from parsing with
                // Polish formatting.
                Thread.CurrentThread.CurrentCulture = poprzednia;
                Registry.CurrentUser.DeleteSubKeyTree(Klucz, false);
            }
        }
    }
}
