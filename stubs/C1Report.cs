// Stand-in for ComponentOne's C1Report renderer (C1.Win.C1Report), which is not to be had here.
// Its ReportDefinition is a small XML of this stand-in's own, not ComponentOne's format:
//   <Report><Section Name="..." Table="..."><Field Name="..." Text="..." Column="..." Left="0" Width="1440"/></Section></Report>
// Sections print in order, one line each; a section with Table prints once per row of that table
// of DataSource.DataObject. Left and Width are in twips. RenderToFile writes plain text whatever the format.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace C1.Win.C1Report
{
    public enum FileFormatEnum
    {
        Text = 4
    }

    public delegate void ReportEventHandler(object sender, ReportEventArgs e);

    public class ReportEventArgs : EventArgs
    {
    }

    public class DataSource
    {
        public object DataObject { get; set; }
    }

    public class Layout
    {
        public double MarginLeft   { get; set; }
        public double MarginRight  { get; set; }
        public double MarginTop    { get; set; }
        public double MarginBottom { get; set; }
    }

    public class Field
    {
        public string Name   { get; set; }
        public string Text   { get; set; }
        public string Column { get; set; }
        public double Left   { get; set; }
        public double Width  { get; set; }
    }

    public class FieldCollection : KeyedCollection<string, Field>
    {
        protected override string GetKeyForItem(Field item)
        {
            return item.Name;
        }
    }

    public class Section
    {
        public string      Name    { get; set; }
        public string      Table   { get; set; }
        public bool        Visible { get; set; } = true;
        public List<Field> Fields  { get; } = new List<Field>();
    }

    public class SectionCollection : List<Section>
    {
        public Section PageHeader
        {
            // When no section is named PageHeader, this returns a new Section that is not in the
            // list, so setting Visible on it changes nothing; in C1Report the page header always
            // exists in Sections.
            get { return this.FirstOrDefault(s => s.Name == "PageHeader") ?? new Section(); }
        }
    }

    public class C1Report : Component, ISupportInitialize
    {
        private const double TWIPS_NA_ZNAK = 120;   // 12 znaków na cal
        private string reportDefinition;

        public DataSource        DataSource { get; } = new DataSource();
        /// <summary>
        /// RenderToFile never reads these margins, unlike C1Report, which lays out each page inside
        /// them.
        /// </summary>
        public Layout            Layout     { get; } = new Layout();
        public FieldCollection   Fields     { get; } = new FieldCollection();
        public SectionCollection Sections   { get; } = new SectionCollection();
        public string            ReportName { get; set; }
        public int               Page       { get; private set; }

        public event ReportEventHandler StartPage;
        public event ReportEventHandler ReportError;
        public event ReportEventHandler PrintSection;

        public string ReportDefinition
        {
            get { return reportDefinition; }
            set
            {
                reportDefinition = value;
                Fields.Clear();
                Sections.Clear();
                if (value == null) return;

                XmlDocument xml = new XmlDocument();
                xml.LoadXml(value);
                foreach (XmlElement elSekcja in xml.SelectNodes("Report/Section"))
                {
                    Section sekcja = new Section { Name = elSekcja.GetAttribute("Name"), Table = elSekcja.GetAttribute("Table") };
                    foreach (XmlElement elPole in elSekcja.SelectNodes("Field"))
                    {
                        Field pole = new Field
                        {
                            Name   = elPole.GetAttribute("Name"),
                            Text   = elPole.GetAttribute("Text"),
                            Column = elPole.GetAttribute("Column"),
                            Left   = double.Parse("0" + elPole.GetAttribute("Left")),
                            Width  = double.Parse("0" + elPole.GetAttribute("Width"))
                        };
                        sekcja.Fields.Add(pole);
                        Fields.Add(pole);
                    }
                    Sections.Add(sekcja);
                }
            }
        }

        public void BeginInit() { }

        public void EndInit() { }

        public void RenderToFile(string fileName, FileFormatEnum format)
        {
            try
            {
                StringBuilder wydruk = new StringBuilder();
                // Page stays 1 and StartPage fires once per call, however long the output is,
                // whereas C1Report raises StartPage and advances Page for each page.
                Page = 1;
                StartPage?.Invoke(this, new ReportEventArgs());

                foreach (Section sekcja in Sections.Where(s => s.Visible))
                {
                    IEnumerable<DataRow> wiersze = string.IsNullOrEmpty(sekcja.Table)
                        ? new DataRow[] { null }
                        : ((DataSet)DataSource.DataObject).Tables[sekcja.Table].Rows.Cast<DataRow>();
                    foreach (DataRow wiersz in wiersze)
                    {
                        StringBuilder linia = new StringBuilder();
                        foreach (Field pole in sekcja.Fields.OrderBy(p => p.Left))
                        {
                            int kolumna = (int)(pole.Left / TWIPS_NA_ZNAK);
                            linia.Append(linia.Length < kolumna ? new string(' ', kolumna - linia.Length) : linia.Length > 0 ? " " : "");
                            linia.Append(string.IsNullOrEmpty(pole.Column) ? pole.Text : wiersz[pole.Column].ToString());
                        }
                        PrintSection?.Invoke(this, new ReportEventArgs());
                        wydruk.AppendLine(linia.ToString().TrimEnd());
                    }
                }
                File.WriteAllText(fileName, wydruk.ToString());
            }
            catch
            {
                ReportError?.Invoke(this, new ReportEventArgs());
            }
        }
    }
}
