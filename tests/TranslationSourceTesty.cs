/*
 * Checks that translations follow an explicit culture when one is set and the thread's UI culture
 * when it is null. The indexer and the static Translate should agree, and an unknown key should
 * give null. Setting the same culture twice must raise a single empty-named PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using DaneKolDoZestBlok;
using Xunit;

namespace Testy
{
    /// <summary>
    /// It shares a collection with the registry tests because both change thread culture and this
    /// singleton's state.
    /// </summary>
    [Collection("Wspolny stan")]
    public class TranslationSourceTesty
    {
        [Fact]
        public void TlumaczyWJezykuNeutralnymIAngielskim()
        {
            CultureInfo poprzedniaUI = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // With no culture of its own, the thread's UI culture decides.
                TranslationSource.Instance.CurrentCulture = null;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("pl-PL");
                Assert.Equal("Kalkulator", TranslationSource.Translate("Kalkulator"));
                Assert.Equal("Zamknij", TranslationSource.Instance["Zamknij"]);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal("Calculator", TranslationSource.Translate("Kalkulator"));

                Thread.CurrentThread.CurrentUICulture = new CultureInfo("pl-PL");
                // An explicit culture wins over the thread's Polish UI culture.
                TranslationSource.Instance.CurrentCulture = new CultureInfo("en");
                Assert.Equal("Calculator", TranslationSource.Translate("Kalkulator"));
                Assert.Equal("Close", TranslationSource.Instance["Zamknij"]);
                // An unknown key must come back as null rather than the key itself.
                Assert.Null(TranslationSource.Translate("NieMaTakiegoKlucza"));
            }
            finally
            {
                TranslationSource.Instance.CurrentCulture = null;
                Thread.CurrentThread.CurrentUICulture = poprzedniaUI;
            }
        }

        [Fact]
        public void ZmianaKulturyOdswiezaWszystkoRaz()
        {
            List<string> nazwy = new List<string>();
            PropertyChangedEventHandler h = (s, e) => nazwy.Add(e.PropertyName);
            CultureInfo en = new CultureInfo("en");
            TranslationSource.Instance.PropertyChanged += h;
            try
            {
                TranslationSource.Instance.CurrentCulture = en;
                // The second set is identical, so it must raise no event.
                TranslationSource.Instance.CurrentCulture = en;
                // An empty property name tells listeners that every indexed value may have
                // changed.
                Assert.Equal(new[] { "" }, nazwy);
            }
            finally
            {
                TranslationSource.Instance.PropertyChanged -= h;
                // Returning to null puts later tests back on the thread's UI culture.
                TranslationSource.Instance.CurrentCulture = null;
            }
        }
    }
}
