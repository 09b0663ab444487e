/*
 * Defines the data model for table columns and blocks, a calculator window that edits text in a
 * TextBox handed to it through EditorTextBox, readers for saved settings in the registry, and XML
 * serialization helpers. The calculator turns each button press, attribute button or typed
 * character into a token and writes it at the editor's caret. Kolumna keeps several Czy… flags
 * derived from its data type and variable type: its setters recompute them in a fixed order and
 * raise PropertyChanged for bound views, while its full constructor fills the same fields without
 * notifications. Serializer saves and loads objects as XML files or strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace DaneKolDoZestBlok
{
    /// <summary>
    /// A named block with its list of attributes; the parameterless constructor starts that list
    /// empty rather than null.
    /// </summary>
    public class DaneBloku
    {
        public string Nazwa { get; set; }
        public List<Atrybut> LstAtrybutow { get; set; }
        public DaneBloku()
        {
            LstAtrybutow = new List<Atrybut>();
        }
    }

    /// <summary>
    /// Interaction logic for KalkulatorZAtrybutami.xaml
    /// </summary>
    public partial class KalkulatorZAtrybutami : Window
    {
        /// <summary>
        /// Every handler below dereferences this, so it has to be assigned before any button click
        /// or typed input reaches the window.
        /// </summary>
        public TextBox EditorTextBox { get; set; }
        public KalkulatorZAtrybutami()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Places the window's top-left corner at pkt, shifted down by deltaY; pkt (100, 200) with
        /// deltaY 30 gives Left 100, Top 230.
        /// </summary>
        public void UstawPunkt(System.Windows.Point pkt, double deltaY)
        {
            this.Left = pkt.X;  this.Top = pkt.Y + deltaY;
        }
        /// <summary>
        /// Maps the pressed button's Name to a token through getTextFromTBName, then inserts it or
        /// performs BS, Del or AC. Whatever the token, the caret ends at the end of the text and
        /// focus goes back to the editor.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            string nazwa = b.Name;
            string letter = getTextFromTBName(nazwa);
            // Tokens inserted literally; the comma is the only decimal separator offered.
            List<string> lstok = new List<string> { "+", "-", "/", "*", "(", ")", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "," };
            if (lstok.Any(x => x == letter))
            {
                // Assigning SelectedText replaces the current selection, or inserts at the caret
                // when nothing is selected.
                EditorTextBox.SelectedText = letter;
            }
            if (letter == "BS")
            {
                // Removes the character before the caret and ignores any selection: "12+3" with
                // the caret at 4 becomes "12+"; at caret 0 nothing happens.
                int index = EditorTextBox.CaretIndex - 1;
                if (index >= 0)
                {
                    EditorTextBox.Text = EditorTextBox.Text.Remove(index, 1);
                }
            }
            if (letter == "Del")
            {
                // A selection is deleted as a whole; otherwise the character after the caret goes,
                // if there is one.
                if (EditorTextBox.SelectedText.Length > 0)
                {
                    EditorTextBox.SelectedText = "";
                }
                else
                {
                    int index = EditorTextBox.CaretIndex;
                    if (EditorTextBox.Text.Length > index)
                    {
                        EditorTextBox.Text = EditorTextBox.Text.Remove(index, 1);
                    }
                }
            }
            if (letter == "AC")
            {
                EditorTextBox.Text = "";
            }
            // Reassigning Text moves the caret, so it is placed explicitly at the end, where the
            // next token will land.
            EditorTextBox.CaretIndex = EditorTextBox.Text.Length;

            EditorTextBox.Focus();
        }
        private string getTextFromTBName(string bname)
        {
            // Unknown names fall through to "", which matches no branch in Button_Click, so such a
            // click only moves the caret and refocuses the editor.
            switch (bname)
            {
                case "bDodawanie":
                    return "+";
                case "bOdejmowanie":
                    return "-";
                case "bMnozenie":
                    return "*";
                case "bDzielenie":
                    return "/";
                case "bNawias1":
                    return "(";
                case "bNawias2":
                    return ")";
                case "bBackspace":
                    return "BS";
                case "bDelete":
                    return "Del";
                case "ClearAllButton":
                    return "AC";
                case "Digit0Button":
                    return "0";
                case "Digit1Button":
                    return "1";
                case "Digit2Button":
                    return "2";
                case "Digit3Button":
                    return "3";
                case "Digit4Button":
                    return "4";
                case "Digit5Button":
                    return "5";
                case "Digit6Button":
                    return "6";
                case "Digit7Button":
                    return "7";
                case "Digit8Button":
                    return "8";
                case "Digit9Button":
                    return "9";
                case "bPrzecinek":
                    return ",";

            }
            return "";
        }
        /// <summary>
        /// Forwards typed text to the editor, but only when it is exactly one allowed token; "." or
        /// a multi-character composition is ignored.
        /// </summary>
        private void Window_TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            var key = e.Text;
            List<string> lstok = new List<string> { "+", "-", "/", "*", "(", ")", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "," };
            if (lstok.Any(x => x == key))
            {
                EditorTextBox.SelectedText = key;
                EditorTextBox.CaretIndex = EditorTextBox.Text.Length;
                EditorTextBox.Focus();
            }
        }

        /// <summary>
        /// Rebuilds the attribute buttons: removes all children of SPButtonyAtrybutow from the end,
        /// then adds one button per attribute, labelled "ID : name".
        /// </summary>
        public void UstawPrzyciskiAtrybutow(ObservableCollection<Atrybut> lstAtrybutow)
        {
            while (SPButtonyAtrybutow.Children.Count > 0)
            {
                SPButtonyAtrybutow.Children.RemoveAt(SPButtonyAtrybutow.Children.Count-1);
            }

            foreach (Atrybut atr in lstAtrybutow)
             {
                Button b = new Button();
                b.Content = atr.IDAtrybutu + " : " + atr.Nazwa;
                // The "bAutomat_" prefix is 9 characters long, which Atrybut_Click strips to
                // recover the ID.
                b.Name = "bAutomat_" + atr.IDAtrybutu;
                b.Background = System.Windows.Media.Brushes.Transparent; 
                b.Click += Atrybut_Click;
                SPButtonyAtrybutow.Children.Add(b);
             }
        }

        private void Atrybut_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            string nazwa = b.Name;
            // Name "bAutomat_A12" yields "A12", so the attribute's ID, not its name, is written
            // into the editor.
            string letter = nazwa.Substring(9); 
            EditorTextBox.SelectedText = letter;

            EditorTextBox.CaretIndex = EditorTextBox.Text.Length;

            EditorTextBox.Focus();
        }

        private void ButtonZatwierdz_Click(object sender, RoutedEventArgs e)
        {
            // Hides rather than closes, so the window and its buttons stay available to be shown
            // again.
            this.Hide();
        }
    }

    /// <summary>
    /// Attribute data held as three strings; IDAtrybutu is what the calculator inserts into a
    /// formula.
    /// </summary>
    public class Atrybut
    {
        public string Nazwa { get; set; }
        public string Wartosc { get; set; }
        public string IDAtrybutu { get; set; }
        public Atrybut()
        {
        }
    }


    /// <summary>
    /// Public fields rather than properties; XmlSerializer handles public fields as well.
    /// </summary>
    public class KolekcjaKolumn
    {
        public ObservableCollection<Kolumna> LstKolumna = new ObservableCollection<Kolumna>();
        public List<Atrybut> LstAtrybutow = new List<Atrybut>();
    }
    /// <summary>
    /// One table column with its type, headers, formula, sorting and filter settings. The Czy…
    /// flags are derived from TypDanychWKolumnie and TypZmiennej and exist for bound views.
    /// </summary>
    public class Kolumna : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter reports itself.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        private eIDKolumny _idKolumny;
        public eIDKolumny IDKolumny
        {
            get { return _idKolumny; }
            set { _idKolumny = value; OnPropertyChanged(); }
        }
        private eTypDanychWKolumnie _typDanychWKolumnie;
        public eTypDanychWKolumnie TypDanychWKolumnie
        {
            get { return _typDanychWKolumnie; }
            // Each flag is assigned through its public setter, so each raises its own notification
            // and can cascade. Switching to Formula sets CzyAtrybut false, then CzyFormula true,
            // which forces TypZmiennej to Double, so CzyMnoznik becomes false and CzyDokladnosc
            // true. CzySortowac is true for every type except Pusta.
            set { _typDanychWKolumnie = value;
                OnPropertyChanged();
                CzyAtrybut = _typDanychWKolumnie == eTypDanychWKolumnie.Atrybut;
                CzyFormula = _typDanychWKolumnie == eTypDanychWKolumnie.Formula;
                CzySortowac = _typDanychWKolumnie!= eTypDanychWKolumnie.Pusta;
                // Set last and explicitly, because the CzyAtrybut setter computed this field from
                // the CzyFormula value that was current before it changed.
                CzyAtrybutLubFormula = (_typDanychWKolumnie == eTypDanychWKolumnie.Atrybut) || (_typDanychWKolumnie == eTypDanychWKolumnie.Formula) ;
            }
        
        }

        public ObservableCollection<Atrybut> LstAtrybutow { get; set; }
        private Atrybut _wybranyAtrybut;
        public Atrybut WybranyAtrybut
        {
            get { return _wybranyAtrybut; }
            // Also copies the attribute's name into NazwaAtrybutu, which a cleared selection (null)
            // leaves as it is. It writes the backing field directly, so no change notification is
            // raised for NazwaAtrybutu.
            set { _wybranyAtrybut = value; if (_wybranyAtrybut != null) _nazwaAtrybutu = _wybranyAtrybut.Nazwa; OnPropertyChanged(); }
        }

        private string _naglowek1;
        public string Naglowek1
        {
            get { return _naglowek1; }
            set { _naglowek1 = value; OnPropertyChanged(); }
        }
        private string _naglowek2;
        public string Naglowek2
        {
            get { return _naglowek2; }
            set { _naglowek2 = value; OnPropertyChanged(); }
        }

        private eTypZmiennej _typZmiennej;
        public eTypZmiennej TypZmiennej
        {
            get { return _typZmiennej; }
            // CzyMnoznik is false for String variables and for Formula columns; CzyDokladnosc is
            // true only for Double. A String variable in an Atrybut column therefore turns both
            // off.
            set { _typZmiennej = value; 
                OnPropertyChanged();
                CzyMnoznik = !(_typZmiennej == eTypZmiennej.String || _typDanychWKolumnie == eTypDanychWKolumnie.Formula);
                CzyDokladnosc = _typZmiennej == eTypZmiennej.Double; 
            }
        }

        private double _mnoznik;
        public double Mnoznik
        {
            get { return _mnoznik; }
            set { _mnoznik = value; OnPropertyChanged(); }
        }
        private string _formula;
        public string Formula
        {
            get { return _formula; }
            set { _formula = value; OnPropertyChanged(); }
        }
        private int _dokladnosc;
        public int Dokladnosc
        {
            get { return _dokladnosc; }
            set { _dokladnosc = value; OnPropertyChanged(); }
        }
        private string _nazwaAtrybutu;
        public string NazwaAtrybutu
        {
            get { return _nazwaAtrybutu; }
            set { _nazwaAtrybutu = value; OnPropertyChanged(); }
        }

        private bool _czyAtrybut;
        public bool CzyAtrybut
        {
            get { return _czyAtrybut; }
            set { _czyAtrybut = value; OnPropertyChanged();
                // Writes only the field, so no notification is raised for CzyAtrybutLubFormula
                // here.
                _czyAtrybutLubFormula = (_czyAtrybut || _czyFormula);
            }
        }
        private bool _czyAtrybutLubFormula;
        public bool CzyAtrybutLubFormula
        {
            get { return _czyAtrybutLubFormula; }
            set { _czyAtrybutLubFormula = value; OnPropertyChanged(); }
        }
        private bool _czyFormula;
        public bool CzyFormula
        {
            get { return _czyFormula; }
            set { _czyFormula = value; OnPropertyChanged();
                // A formula column is always switched to Double through the setter, which also
                // raises its notifications.
                if (_czyFormula) TypZmiennej = eTypZmiennej.Double;
                CzyMnoznik = !(_typZmiennej == eTypZmiennej.String || _typDanychWKolumnie == eTypDanychWKolumnie.Formula);
                // Written to the field, so unlike the other flags no notification is raised for
                // CzyDokladnosc here.
                _czyDokladnosc = _typZmiennej == eTypZmiennej.Double;
            }
        }
        private bool _czyMnoznik;
        public bool CzyMnoznik
        {
            get { return _czyMnoznik; }
            set { _czyMnoznik = value; OnPropertyChanged(); }
        }
        private bool _czyDokladnosc;
        public bool CzyDokladnosc
        {
            get { return _czyDokladnosc; }
            set { _czyDokladnosc = value; OnPropertyChanged(); }
        }
        private bool _czySortowac;
        public bool CzySortowac
        {
            get { return _czySortowac; }
            set { _czySortowac = value; OnPropertyChanged(); }
        }
        private int _kolejnoscSortowania;
        public int KolejnoscSortowania
        {
            get { return _kolejnoscSortowania; }
            set { _kolejnoscSortowania = value; OnPropertyChanged(); }
        }
        private eKierunekSortowania _kierunekSortowania;
        public eKierunekSortowania KierunekSortowania
        {
            get { return _kierunekSortowania; }
            set { _kierunekSortowania = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The full constructor fills both lists with the same strings as two separate collections.
        /// </summary>
        public ObservableCollection<String> LstFiltrStringiAll { get; set; }
        public ObservableCollection<String> LstFiltrStringiPoFiltrowaniu { get; set; }
        private string _sFiltrSlowny;
        public string SFiltrSlowny
        {
            get { return _sFiltrSlowny; }
            set { _sFiltrSlowny = value; OnPropertyChanged(); }
        }
        private string _sFiltrLiczWartosc1;
        public string SFiltrLiczWartosc1
        {
            get { return _sFiltrLiczWartosc1; }
            set { _sFiltrLiczWartosc1 = value; OnPropertyChanged(); }
        }
        private string _sFiltrLiczWartosc2;
        public string SFiltrLiczWartosc2
        {
            get { return _sFiltrLiczWartosc2; }
            set { _sFiltrLiczWartosc2 = value; OnPropertyChanged(); }
        }
        private string _sFiltrLiczOperator1;
        public string SFiltrLiczOperator1
        {
            get { return _sFiltrLiczOperator1; }
            set { _sFiltrLiczOperator1 = value; OnPropertyChanged(); }
        }
        private string _sFiltrLiczOperator2;
        public string SFiltrLiczOperator2
        {
            get { return _sFiltrLiczOperator2; }
            set { _sFiltrLiczOperator2 = value; OnPropertyChanged(); }
        }
        private bool _bFiltrLiczCzyAND;
        public bool BFiltrLiczCzyAND { get { return _bFiltrLiczCzyAND; } set { _bFiltrLiczCzyAND = value; OnPropertyChanged(); } }
        private bool _bCzyFiltr;
        public bool BCzyFiltr { get { return _bCzyFiltr; } set { _bCzyFiltr = value; OnPropertyChanged(); } }
        /// <summary>
        /// Creates only LstAtrybutow. Every other member keeps its type default (null strings and
        /// filter lists, false flags, 0 numbers, zero enum values), and no flag is derived.
        /// </summary>
        public Kolumna()
        {
            LstAtrybutow = new ObservableCollection<Atrybut>();
        }

        /// <summary>
        /// Writes backing fields directly, so no PropertyChanged is raised and no setter chain
        /// runs. Unlike the CzyFormula setter, it keeps the tz passed in even for a Formula column.
        /// LstAtrybutow is not created here and stays null until assigned, and a null lstWart
        /// throws in the foreach.
        /// </summary>
        public Kolumna(eTypDanychWKolumnie td, eTypZmiennej tz, List<string> lstWart, string formula = "", string nazwaAtr="")
        {
            _typDanychWKolumnie = td;
            _dokladnosc = 2;
            // The formula text is kept only for Formula columns; any other type stores "".
            _formula = td == eTypDanychWKolumnie.Formula ? formula : "";
            _naglowek1 = "-"; _naglowek2 = "-";
            _typZmiennej = tz;
            _mnoznik = 1;
            _kolejnoscSortowania = 1;
            _kierunekSortowania = eKierunekSortowania.Malejacy;
            _nazwaAtrybutu = nazwaAtr;
            _czyAtrybut = _typDanychWKolumnie == eTypDanychWKolumnie.Atrybut;
            _czyFormula = _typDanychWKolumnie == eTypDanychWKolumnie.Formula;
            _czyMnoznik = !(_typZmiennej == eTypZmiennej.String || _typDanychWKolumnie == eTypDanychWKolumnie.Formula);
            _czyDokladnosc = _typZmiennej == eTypZmiennej.Double;
            _czySortowac = _typDanychWKolumnie != eTypDanychWKolumnie.Pusta;
            _czyAtrybutLubFormula = (_typDanychWKolumnie == eTypDanychWKolumnie.Atrybut) || (_typDanychWKolumnie == eTypDanychWKolumnie.Formula);
            LstFiltrStringiAll = new ObservableCollection<string>();
            LstFiltrStringiPoFiltrowaniu = new ObservableCollection<string>();
            foreach (string s in lstWart)
            {
                LstFiltrStringiAll.Add(s);
                LstFiltrStringiPoFiltrowaniu.Add(s);
            }
            _sFiltrSlowny = "";
            _sFiltrLiczWartosc1 = "";
            _sFiltrLiczWartosc2 = "";
            _sFiltrLiczOperator1 = "";
            _sFiltrLiczOperator2 = "";
            _bFiltrLiczCzyAND = true;
            _bCzyFiltr = false;
        }
    }
    /// <summary>
    /// Each method opens the same key under HKEY_CURRENT_USER, creating it if it is absent, and
    /// reads one value with a fallback default: "" for the path, "Kol1" for the column name, "0"
    /// for the window position.
    /// </summary>
    public static class Rejestry
    {
        public static string CzytajSciezkeDoPlikuWRejestrach()
        {
            string result = "";
            string DefaultPath = "";
            string kluczRejestru = @"SOFTWARE\CAD_ZestawienieBlokow\Dane";
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(kluczRejestru);
            if (rk != null)
            {
                result = rk.GetValue("sciezkaDoPliku", DefaultPath).ToString();
            }
            rk.Close();
            return result;
        }

        public static string CzytajNAzweKolumnyWRejestrach()
        {
            string result = "";
            string kluczRejestru = @"SOFTWARE\CAD_ZestawienieBlokow\Dane";
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(kluczRejestru);
            if (rk != null)
            {
                result = rk.GetValue("nazwaKolumny", "Kol1").ToString();
            }
            rk.Close();
            return result;
        }

        public static double CzytajOKNOTopWRejestrach()
        {
            double result = 0;
            string kluczRejestru = @"SOFTWARE\CAD_ZestawienieBlokow\Dane";
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(kluczRejestru);
            if (rk != null)
            {
                // The stored text is converted with the current culture's number format, so text
                // that is not a number throws FormatException.
                result = Convert.ToDouble(rk.GetValue("oknoTop", ("0")).ToString());
            }
            rk.Close();
            return result;
        }

        public static double CzytajOKNOLeftWRejestrach()
        {
            double result = 0;
            string kluczRejestru = @"SOFTWARE\CAD_ZestawienieBlokow\Dane";
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(kluczRejestru);
            if (rk != null)
            {
                result = Convert.ToDouble(rk.GetValue("oknoLeft", ("0")).ToString());
            }
            rk.Close();
            return result;
        }
    }

    //*** SERIALIZACJA
    public class Serializer
    {
        /// <summary>
        /// serialize the supplied object to XML
        /// </summary>
        /// <typeparam name="T">object type</typeparam>
        /// <param name="XmlFilename">XML filename</param>

        public static void SerializeObjectToXMLFile<T>(T ObjectToSerialize, string XmlFilename)
        {
            // A null or empty file name writes nothing and raises no error.
            if (XmlFilename != null && XmlFilename != "")
            {
                // The XML goes to a temporary file first, which is deleted beforehand because
                // File.OpenWrite does not truncate. The old file is replaced only once the whole
                // XML is written, so a failed save keeps it, and the error reaches the caller.
                string plikTymczasowy = XmlFilename + ".tmp";
                if (File.Exists(plikTymczasowy))
                    File.Delete(plikTymczasowy);

                Stream fs = null;
                XmlSerializer serializer = null;
                try
                {
                    fs = System.IO.File.OpenWrite(plikTymczasowy);
                    // Uses the static type T, so the XML describes T even when the object is of a
                    // derived type.
                    serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(fs, ObjectToSerialize);
                    fs.Close();
                    // File.Move fails when the destination exists, hence the delete first.
                    if (File.Exists(XmlFilename))
                        File.Delete(XmlFilename);
                    File.Move(plikTymczasowy, XmlFilename);
                }
                finally { if (fs != null) fs.Close(); }
            }
        }
        /// <summary>
        /// Returns default(T), which is null for reference types, for an empty name, a missing file
        /// or invalid XML. Every exception is swallowed, so the caller cannot tell these failures
        /// apart.
        /// </summary>
        public static T DeserializeXMLFileToObject<T>(string XmlFilename)
        {

            T returnObject = default(T);
            if (string.IsNullOrEmpty(XmlFilename)) return default(T);

            StreamReader fs = null;
            XmlSerializer serializer = null;
            try
            {
                fs = new StreamReader(XmlFilename);
                serializer = new XmlSerializer(typeof(T));
                returnObject = (T)serializer.Deserialize(fs);
            }
            catch (Exception)
            {
            }
            finally { if (fs != null) fs.Close(); }
            return returnObject;
        }
        /// <summary>
        /// Deserializes the specified input.
        /// </summary>
        /// <typeparam name="T">Type to be deserialized.</typeparam>
        /// <param name="input">The input.</param>
        /// <returns>The deserialized instance of {T}.</returns>
        public T Deserialize<T>(string input)
            where T : class
        {
            // Unlike the file version, exceptions propagate here; a null input throws from the
            // StringReader constructor.
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(T));

            using (StringReader sr = new StringReader(input))
            {
                return (T)ser.Deserialize(sr);
            }
        }

        /// <summary>
        /// Serializes the specified instance.
        /// </summary>
        /// <typeparam name="T">Type to be serialized.</typeparam>
        /// <param name="ObjectToSerialize">The instance.</param>
        /// <returns>XML string representation of argument.</returns>
        public string Serialize<T>(T ObjectToSerialize)
        {
            // Uses the runtime type, so a derived object is serialized as itself; a null argument
            // throws at GetType().
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(ObjectToSerialize.GetType());

            using (StringWriter writer = new StringWriter())
            {
                ser.Serialize(writer, ObjectToSerialize);
                return writer.ToString();
            }
        }
    }
}
