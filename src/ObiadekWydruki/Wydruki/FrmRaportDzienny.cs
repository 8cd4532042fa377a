/*
 * Produces the daily summary report. PokazZbiorczy fills the DSWydaniaPosilki built in the
 * designer through UtworzDataSetRaportZbiorczy and sets header fields of the C1Report bound to it.
 * It then renders that report to the file named in the parameters. Errors thrown by any step, or
 * raised by C1Report through c1rReportError, set the shared blad flag. That flag turns the result
 * into 100 and deletes the output file. The form is never shown; it only hosts the components.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using ObiadekWydruki.Obiekty;
using ObiadekWydruki.DataSety;
using Klasy=ObiadekWydruki.Klasy;
using Infra.Formy;

namespace ObiadekWydruki.Wydruki
{
    public class FrmRaportDzienny : Form
    {
        /// <summary>
        /// Same object as in ObiadekWydrukiGlowna, which sets grupaPosilkow and dataNaDzien after
        /// construction.
        /// </summary>
        private ParametryWydruku param;
        private bool zbiorczy;
        /// <summary>
        /// Set by the catch in PokazZbiorczy or by the ReportError handler; nothing resets it for
        /// this instance.
        /// </summary>
        private bool blad;
        private IContainer components;
        private C1.Win.C1Report.C1Report c1rRaportDziennyZbiorczy;
        private C1.Win.C1Report.C1Report c1rRaportDziennySzczegolowy;
        private DSWydaniaPosilki dsWydaniaPosilki;

        internal FrmRaportDzienny(ParametryWydruku pParam)
        {
            InitializeComponent();

            this.param = pParam;
        }

        /// <summary>
        /// Returns 0 on success, 1 when the day has no issue rows (nothing is rendered), and 100 on
        /// any exception or report error.
        /// </summary>
        public int PokazZbiorczy()
        {
            Klasy.GrupyPosilkow grupyPosilkow;
            try
            {
                grupyPosilkow = new Klasy.GrupyPosilkow(param.cs);
                UtworzDataSetRaportZbiorczy(dsWydaniaPosilki);

                // Sprawdzamy czy nie ma wszystkich braków w wydaniach na danie dzień co wymusza wywałenie daatsetu w czasie renderowania struktur raportu c1
                if (dsWydaniaPosilki.WydaniaPosilkow.Rows.Count <= 0)
                {
                    return 1;
                }

                decimal wartOsoboDnia = 0;
                decimal masaOsoboDnia = 0;

                // Cleared first so that group 0, meaning all meals, leaves no subtitle.
                c1rRaportDziennyZbiorczy.Fields["fldPodtytul"].Text = "";
                if (param.grupaPosilkow > 0)
                {
                    c1rRaportDziennyZbiorczy.Fields["fldPodtytul"].Text = "Raport sporządzony dla posiłków grupy: " + grupyPosilkow.DajNazwe(param.podmiot, param.grupaPosilkow) ;
                }
                c1rRaportDziennyZbiorczy.Fields["fldDataRaportu"].Text      = param.dataNaDzien.ToString("dd-MM-yyyy");
                c1rRaportDziennyZbiorczy.Fields["fldDataRaportu1"].Text      = param.dataNaDzien.ToString("dd-MM-yyyy");
                // The print date from the file is at midnight, so the current hour and minute are
                // added. At 14:07 it prints that date with 14:07.
                c1rRaportDziennyZbiorczy.Fields["CData"].Text              = param.dataWydruku.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute).ToString("dd-MM-yyyy HH:mm");
                c1rRaportDziennyZbiorczy.Fields["Adres"].Text              = param.placowkaAdres;
                c1rRaportDziennyZbiorczy.Fields["NrP"].Text                = "Placówka: " + param.placowkaNazwa;
                c1rRaportDziennyZbiorczy.Fields["WersjaP"].Text            = "OBIADEK " + param.obiadekWersja;
                
                wartOsoboDnia = 0;
                masaOsoboDnia = 0;
                // The per-person value sums each meal's StawkaDzienna. The per-person mass adds
                // each same-Typ issue row's MasaSpozyta divided by that meal's headcount. For 20
                // children and 5 staff, rows of 2.5 and 1.0 add 0.1 + 0.04 = 0.14.
                foreach( DSWydaniaPosilki.PosilkiRow posilkiRow in dsWydaniaPosilki.Posilki.Rows)
                {
                    wartOsoboDnia += posilkiRow.StawkaDzienna;
                    foreach( DSWydaniaPosilki.WydaniaPosilkowRow wydaniaRow in dsWydaniaPosilki.WydaniaPosilkow.Rows)
                    {
                        if (posilkiRow.Typ == wydaniaRow.Typ )
                        {
                            masaOsoboDnia += wydaniaRow.MasaSpozyta / (posilkiRow.IloscDzieci + posilkiRow.IloscPersonelu + posilkiRow.IloscPozost);
                        }
                    }
                }
                c1rRaportDziennyZbiorczy.Fields["WartNaOs"].Text              = wartOsoboDnia.ToString("#,##0.00");
                c1rRaportDziennyZbiorczy.Fields["MasaNaOs"].Text              = Math.Round(masaOsoboDnia,3,MidpointRounding.AwayFromZero).ToString("#,##0.000");

                RenderujRaport(c1rRaportDziennyZbiorczy);

                c1rRaportDziennyZbiorczy.RenderToFile(param.plikWydruk, ((C1.Win.C1Report.FileFormatEnum)(4)));
            }
            catch
            {

                // Any exception, including one from the database classes, falls through to the
                // error handling below.
                blad = true;

            }


            // Obsługa błędów podczas generowania 
            if (blad)
            {
                // No output file is left behind after a failure.
                if (File.Exists(param.plikWydruk)) File.Delete(param.plikWydruk);
                return 100;
            }

            return 0;
        }


        /// <summary>
        /// Clears every table of ds first, then fills them in an order the later steps rely on. The
        /// rate loops need Posilki, and the plate-waste average needs both Posilki and Normy.
        /// </summary>
        public void UtworzDataSetRaportZbiorczy(DSWydaniaPosilki ds)
        {
            ds.Clear();

            // Tworzymy filtr na raport wszystkie posiłki, lub dla konretnej grupy
            string grupaFilter = "";
            Klasy.FiltrGrupyDoSQL filtr = new Klasy.FiltrGrupyDoSQL( param.cs);
            // Group 0 yields " Typ > 0", covering every meal type above zero.
            grupaFilter = filtr.DajStringBezInwentaryzacji(param.podmiot, param.grupaPosilkow);

            // Posałki danego dnia
            Klasy.Posilki klasaPosilki = new Klasy.Posilki(param.cs);
            klasaPosilki.DajPosilkiDnia(param.podmiot, param.dataNaDzien, grupaFilter, ds);

            // Normy
            Klasy.Normy normy = new Klasy.Normy(param.cs);
            // Loads the norms that DajProcOdpaduTalerzowego later finds by IdNormy.
            normy.DajNormy(param.podmiot,param.grupaPosilkow,ds);

            // Wylicznie stawki żywieniowej oraz ustalenie procentu wartości poszczególnych posiłków w stawce dziennej

            //Wylicznie stawki i procenów -> sposób 1
            decimal stawkaDzienna = 0;
            foreach (DSWydaniaPosilki.PosilkiRow posilekRow in ds.Posilki.Rows )
            {
                // Wyliczamy wartość osobodnia dla tego posiłku
                if (posilekRow.IloscDzieci + posilekRow.IloscPersonelu + posilekRow.IloscPozost > 0)
                {
                    // Value per person, rounded to 2 places with halves away from zero. Wartosc
                    // 125.00 over 20+4+1 people gives 5.00, and a meal with no people gets 0.
                    posilekRow.StawkaDzienna = Math.Round((posilekRow.Wartosc / (posilekRow.IloscDzieci + posilekRow.IloscPersonelu + posilekRow.IloscPozost)), 2, MidpointRounding.AwayFromZero);
                }
                else
                {
                    posilekRow.StawkaDzienna = 0;
                }

                // Sumujemy koszta posiłków aby po wyliczeniu wszystkich posiłków wyczyszczyć procent każdego z nich w stawce dziennej
                stawkaDzienna += posilekRow.StawkaDzienna;

            }
            //Wylicznie stawki i procenów -> sposób 2
            foreach (DSWydaniaPosilki.PosilkiRow posilekRow in ds.Posilki.Rows)
            {
                // Each meal's share of the day's total in percent, to 3 places. Meals of 5.00 and
                // 3.00 give 62.500 and 37.500.
                posilekRow.ProcentStawki = Math.Round(posilekRow.StawkaDzienna / stawkaDzienna * 100 , 3, MidpointRounding.AwayFromZero);
            }


            //Wyciągniecie wszystkich wydań dla posiłków (tych jakie podano w filtrze) w danym dniu
            Klasy.Wydania wydania = new Klasy.Wydania(param.cs);

            // Czyścimy zawsze zakładając że wymontujemy ze struktury dataset przed wczytaniem
            if (ds.Tables["WydaniaPosilkow"] != null)
            {
                ds.Tables["WydaniaPosilkow"].Clear();
            }


            // Group 0 loads issues for all meals; any other value loads only that group's.
            if (param.grupaPosilkow == 0)
            {
                wydania.DajWydaniaNaDzien(param.podmiot, param.dataNaDzien, ds);
            }
            else
            {
                wydania.DajWydaniaGrupyNaDzien(param.podmiot, param.grupaPosilkow, param.dataNaDzien, ds);
            }

            // Computed once for the whole day and applied to every issue row.
            decimal odpTal = DajProcOdpaduTalerzowego(ds);


            // Na koniec procesujemy rekordy w dataset DSWydaniaPosilków dodając odpowiednią ilość kalorii
            foreach (DSWydaniaPosilki.WydaniaPosilkowRow wydaniaPosilkowRow in ds.WydaniaPosilkow.Rows)
            {
                // odpTal is used as a fraction, so OdpTalerzowy must hold fractions. KalSpozyte
                // 500 with 0.1 gives 450.
                wydaniaPosilkowRow.Kal = wydaniaPosilkowRow.KalSpozyte * (1 - odpTal);
            }
        }

        // Zwraca średni % odpadu talerzowego waząc średnią ważoną ilością zjedzoną przez określone grupy oosbowe
        private decimal DajProcOdpaduTalerzowego(DSWydaniaPosilki ds)
        {
            decimal odpTal = 0;

            decimal procentDziennejRacji = 0;

            int ilOsob = 0;

            // RozkladOsob holds norm:people pairs joined by semicolons. "3:20;5:4" with
            // OdpTalerzowy 0.10 and 0.05 gives (20*0.10 + 4*0.05) / 24, about 0.0917. Pairs with
            // non-positive numbers, or with a norm missing from ds.Normy, are skipped. Counts add
            // up across all meals of the day.
            foreach (DSWydaniaPosilki.PosilkiRow posilek in ds.Posilki.Rows)
            {
                procentDziennejRacji += posilek.ProcDziennegoSpozycia / 100;
                decimal procPosilku = posilek.ProcDziennegoSpozycia / 100;

                string[] rozklad = posilek.RozkladOsob.Split(';');
                foreach (string norma in rozklad)
                {
                    string[] kodNormaIloscOsob = norma.Split(':');
                    int idNorma = 0;
                    int ilOsobNormy = 0;

                    // A segment with no colon, such as the empty one after a trailing semicolon,
                    // throws on index 1 and is skipped by the empty catch.
                    try
                    {
                        int.TryParse(kodNormaIloscOsob[0], out idNorma);
                        int.TryParse(kodNormaIloscOsob[1], out ilOsobNormy);

                        if (idNorma > 0 && ilOsobNormy > 0)
                        {   
                            DSWydaniaPosilki.NormyRow normaRow = ds.Normy.FindByIdNormy(idNorma);
                            if (normaRow != null)
                            {
                                odpTal += ilOsobNormy * normaRow.OdpTalerzowy;
                                ilOsob += ilOsobNormy;
                            }   
                        }
                    }
                    catch { }
                }
            }

            // With no matched people the result stays 0, so calories are not reduced.
            if (ilOsob > 0) odpTal = odpTal / ilOsob;

            return odpTal;
        }

        private void RenderujRaport(C1.Win.C1Report.C1Report raport)
        {
            raport.Layout.MarginLeft = 600;
            raport.Layout.MarginRight = 600;
            raport.Layout.MarginTop = 600;
            raport.Layout.MarginBottom = 400;

            SkalowanieRaportow skalaRaportu= new SkalowanieRaportow();
            skalaRaportu.DostusujSzerokoscDoStrony( raport);
        }

        /*
         * Funkcje obsługi programu
         */
        private void c1rReportError(object sender, C1.Win.C1Report.ReportEventArgs e)
        {
            // Render errors that C1Report raises through this event fail the job the same way
            // exceptions do.
            if (!blad) blad = true;
        }

        /// <summary>
        /// Hides the page header on page 1 and shows it from page 2 on.
        /// </summary>
        private void c1Raport_StartPage(object sender, C1.Win.C1Report.ReportEventArgs e)
        {
            ((C1.Win.C1Report.C1Report)sender).Sections.PageHeader.Visible = ((C1.Win.C1Report.C1Report)sender).Page > 1;
        }

        private void c1rRaportDziennySzczegolowy_PrintSection(object sender, C1.Win.C1Report.ReportEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds the summary report to dsWydaniaPosilki, so the rows loaded there are what
        /// RenderToFile prints. Both report layouts are loaded from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmRaportDzienny));
            this.c1rRaportDziennyZbiorczy = new C1.Win.C1Report.C1Report();
            this.c1rRaportDziennySzczegolowy = new C1.Win.C1Report.C1Report();
            this.dsWydaniaPosilki = new DSWydaniaPosilki();
            ((ISupportInitialize)(this.c1rRaportDziennyZbiorczy)).BeginInit();
            ((ISupportInitialize)(this.c1rRaportDziennySzczegolowy)).BeginInit();
            ((ISupportInitialize)(this.dsWydaniaPosilki)).BeginInit();
            this.SuspendLayout();
            // 
            // c1rRaportDziennyZbiorczy
            // 
            this.c1rRaportDziennyZbiorczy.DataSource.DataObject = this.dsWydaniaPosilki;
            this.c1rRaportDziennyZbiorczy.ReportDefinition = resources.GetString("c1rRaportDziennyZbiorczy.ReportDefinition");
            this.c1rRaportDziennyZbiorczy.ReportName = "rptd1";
            this.c1rRaportDziennyZbiorczy.StartPage += new C1.Win.C1Report.ReportEventHandler(this.c1Raport_StartPage);
            this.c1rRaportDziennyZbiorczy.ReportError += new C1.Win.C1Report.ReportEventHandler(this.c1rReportError);
            // 
            // c1rRaportDziennySzczegolowy
            // 
            this.c1rRaportDziennySzczegolowy.ReportDefinition = resources.GetString("c1rRaportDziennySzczegolowy.ReportDefinition");
            this.c1rRaportDziennySzczegolowy.ReportName = "rptd1";
            this.c1rRaportDziennySzczegolowy.StartPage += new C1.Win.C1Report.ReportEventHandler(this.c1Raport_StartPage);
            this.c1rRaportDziennySzczegolowy.PrintSection += new C1.Win.C1Report.ReportEventHandler(this.c1rRaportDziennySzczegolowy_PrintSection);
            this.c1rRaportDziennySzczegolowy.ReportError += new C1.Win.C1Report.ReportEventHandler(this.c1rReportError);
            // 
            // dsWydaniaPosilki
            // 
            this.dsWydaniaPosilki.DataSetName = "DSWydaniaPosilki";
            this.dsWydaniaPosilki.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            // 
            // FrmRaportDzienny
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(1164, 661);
            this.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.MinimizeBox = false;
            this.Name = "FrmRaportDzienny";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Raporty";
            this.WindowState = FormWindowState.Maximized;
            ((ISupportInitialize)(this.c1rRaportDziennyZbiorczy)).EndInit();
            ((ISupportInitialize)(this.c1rRaportDziennySzczegolowy)).EndInit();
            ((ISupportInitialize)(this.dsWydaniaPosilki)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
