/*
 * Runs one print job without showing a window. Start loads an XML parameter file, copies its
 * values into a ParametryWydruku and builds the requested report. It then deletes the parameter
 * file and exits with a result code. Only KodWydruku 1 builds anything; any other code leaves the
 * result at 0. All the DajWartoscXML helpers read xmlDoc, so WczytajParametry must run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.IO;

namespace ObiadekWydruki
{
    public class ObiadekWydrukiGlowna : Form
    {
        #region Parametry
        /// <summary>
        /// Report codes compared with KodWydruku from the parameter file; Start checks only
        /// RAPORT_DZIENNY_ZBIORCZY.
        /// </summary>
        private const int RAPORT_DZIENNY_ZBIORCZY               = 1;
        private const int RAPORT_DZIENNY_SZCZEGOLOWY            = 2;
        private const int RAPORT_SPRAWDZAJACY_JADLOSPIS_DZIENNY = 3;
        private const int KARTA_MATERIALOWA                     = 4;
        private const int WYKAZ_MIESIECZNY_WARTOSCIOWY          = 5;
        private const int BIEZACY_STAN_MAGAZYNU                 = 6;
        private const int NIEZAFAKTUROWANE_DOSTAWY              = 7;
        private const int BILANS_ZYWIENIOWY                     = 8;
        private const int OBROTY_WG_KATEGORII_CPV               = 9;
        private const int OBROTY_WG_DOSTAWCOW                   = 10;
        private const int SPRAWDZENIE_FAKTUR_I_DOSTAW           = 11;
        private const int INWENTARYZACJA_PROTOKOL               = 21; 
        private const int DOKUMENT_PZ                           = 101;
        /// <summary>
        /// Parameter document loaded by WczytajParametry; it stays null until Start runs.
        /// </summary>
        XmlDocument xmlDoc;
        private IContainer components;
        #endregion

        #region Konstructor
        public ObiadekWydrukiGlowna()
        {
            InitializeComponent();
        }
        #endregion

        #region Funkcje
        /// <summary>
        /// pPlikParametrow is the XML path. pCS is the connection string that reaches every data
        /// class through param.cs.
        /// </summary>
        public void Start(string pPlikParametrow, string pCS)
        {
            ObiadekWydruki.Obiekty.ParametryWydruku param =           new ObiadekWydruki.Obiekty.ParametryWydruku();

            // XmlDocument.Load throws on a missing or malformed file, and then nothing below runs.
            WczytajParametry(pPlikParametrow);
            param.cs = pCS;

            // A missing or non-numeric element gives 0, and a date that cannot be parsed gives
            // DateTime.MinValue; neither throws.
            param.podmiot               = DajWartoscXMLInt            ("Podmiot");
            param.kodWydruku            = DajWartoscXMLInt            ("KodWydruku");
            param.dataWydruku           = DajWartoscXMLDate           ("DataWydruku");
            param.obiadekWersja         = DajWartoscXMLString         ("ObiadekWersja");
            param.placowkaNazwa         = DajWartoscXMLString         ("PlacowkaNazwa");
            param.placowkaAdres         = DajWartoscXMLString         ("PlacowkaAdres");
            param.plikWydruk            = DajWartoscXMLString         ("PlikWydruk");

            // 0 means success. PokazZbiorczy returns 1 when the day has no issue rows and 100 when
            // generation failed.
            int result                  = 0;

            if (param.kodWydruku == RAPORT_DZIENNY_ZBIORCZY)
            {
                using (ObiadekWydruki.Wydruki.FrmRaportDzienny oFrmRaport = new ObiadekWydruki.Wydruki.FrmRaportDzienny(param))
                {
                    // These two values are read only for this report, after the form was built
                    // with param. That works because the form keeps the same object reference.
                    param.grupaPosilkow = DajWartoscXMLInt("GrupaPosilkow");
                    param.dataNaDzien = DajWartoscXMLDate("DataNaDzien");
                    result = oFrmRaport.PokazZbiorczy();
                }
            }

            // Ten plik zostaje skasowany po wykonaniu wydruku
            if (File.Exists(pPlikParametrow)) File.Delete(pPlikParametrow);

            // The code becomes the exit status of the process.
            System.Environment.ExitCode = result;
            Application.Exit();
        }
        #endregion

        #region Funkcje prywatne
        private void WczytajParametry(string pPlikXML)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.Load(pPlikXML);
        }

        /// <summary>
        /// Returns null for an absent element, so the "" defaults in ParametryWydruku are replaced
        /// by null.
        /// </summary>
        private string DajWartoscXMLString(string parametr)
        {
            string wartosc               = null;
            // The path is relative to the document, so values must be direct children of an
            // element named root, as in <root><Podmiot>4</Podmiot></root>.
            XmlNode node                 = xmlDoc.SelectSingleNode("root/" + parametr);
            if (node != null) wartosc       = node.InnerText;
            return wartosc;
        }

        private int DajWartoscXMLInt(string parametr)
        {
            XmlNode node                 = xmlDoc.SelectSingleNode("root/" + parametr);
            string wartosc               = "";
            if (node != null) wartosc       = node.InnerText;

            int intValue                 = 0;
            // TryParse leaves 0 for empty or non-integer text such as "4a".
            int.TryParse(wartosc, out intValue);
            return intValue;
        }

        private decimal DajWartoscXMLDec(string parametr)
        {
            XmlNode node                 = xmlDoc.SelectSingleNode("root/" + parametr);
            string wartosc               = "";
            if (node != null) wartosc       = node.InnerText;

            decimal decimalValue         = 0;
            decimal.TryParse(wartosc, out decimalValue);
            return decimalValue;
        }

        private DateTime DajWartoscXMLDate(string parametr)
        {
            XmlNode node                 = xmlDoc.SelectSingleNode("root/" + parametr);
            string wartosc               = "";
            DateTime dateValue           = DateTime.MinValue.Date;
            if (node != null) wartosc       = node.InnerText;

            try
            {
                // Only two-digit day, two-digit month and four-digit year joined by hyphens are
                // accepted. Any other text, including the empty text of a missing element, keeps
                // DateTime.MinValue.
                dateValue = DateTime.ParseExact(wartosc, "dd-MM-yyyy", null);
            }
            catch
            {
                // Ignorujemy błędny format daty i zostawiamy domyślną
            }

            return dateValue;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Name = "ObiadekWydrukiGlowna";
            this.Text = "ObiadekWydruki";
            this.WindowState = FormWindowState.Minimized;
            this.ResumeLayout(false);
        }
    }
}
