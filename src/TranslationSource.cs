/*
 * Serves localized strings from the project resources. A single shared TranslationSource looks
 * them up in CurrentCulture, and LocExtension binds a target one-way to its indexer. Assigning a
 * new culture raises PropertyChanged, so every such binding re-reads its text.
 */
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Windows.Data;

namespace DaneKolDoZestBlok
{
    public class TranslationSource : INotifyPropertyChanged
    {
        private readonly ResourceManager resManager = DaneKolDoZestBlok.Properties.Resources.ResourceManager;
        /// <summary>
        /// Null until set; ResourceManager.GetString then falls back to the thread's current UI
        /// culture.
        /// </summary>
        private CultureInfo currentCulture = null;

        public static TranslationSource Instance { get; } = new TranslationSource();
        /// <summary>
        /// For code that needs a string directly rather than through a binding.
        /// </summary>
        public static string Translate(string klucz)
        {
            return Instance.dajString(klucz);
        }
        public string dajString(string klucz)
        {
            return resManager.GetString(klucz, currentCulture);
        }

        public string this[string key]
        {
            get
            {
                return this.resManager.GetString(key, this.currentCulture);
            }
        }

        public CultureInfo CurrentCulture
        {
            get { return this.currentCulture; }
            set
            {
                // This compares references, so assigning the same CultureInfo instance again
                // raises nothing.
                if (this.currentCulture != value)
                {
                    this.currentCulture = value;
                    var @event = this.PropertyChanged;
                    if (@event != null)
                    {
                        // An empty property name tells WPF that all properties changed, which
                        // refreshes every indexer binding at once.
                        @event.Invoke(this, new PropertyChangedEventArgs(string.Empty));
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
    public class LocExtension : Binding
    {
        /// <summary>
        /// Name "Tytul" becomes the path "[Tytul]", which resolves to this[“Tytul”] on the shared
        /// instance.
        /// </summary>
        public LocExtension(string name) : base("[" + name + "]")
        {
            this.Mode = BindingMode.OneWay;
            this.Source = TranslationSource.Instance;
        }
    }
}
