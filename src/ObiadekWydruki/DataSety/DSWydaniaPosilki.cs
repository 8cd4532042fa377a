/*
 * Defines a hand-built typed DataSet with three tables: Posilki, Normy and WydaniaPosilkow. Each
 * table is a DataTable subclass that declares its named, typed columns in its constructor and
 * creates every row as an instance of its own row class. The DataSet constructor creates the three
 * tables once and adds them to Tables, so a fill or lookup by table name lands in these instances
 * and the rows can be cast to the typed row classes. No DataRelation is declared between the
 * tables, so rows of one meal can be matched only through their Typ values.
 */
using System;
using System.Data;

namespace ObiadekWydruki.DataSety
{
    // Typowany DataSet raportu dziennego: posiłki dnia, normy i wydania posiłków
    public class DSWydaniaPosilki : DataSet
    {
        #region Tabele
        /// <summary>
        /// These properties are get-only and set in the constructor, so each one always refers to
        /// the same table object that is registered in Tables.
        /// </summary>
        public PosilkiDataTable          Posilki          { get; }
        public NormyDataTable            Normy            { get; }
        public WydaniaPosilkowDataTable  WydaniaPosilkow  { get; }
        #endregion

        #region Konstructor
        public DSWydaniaPosilki()
        {
            Posilki                     = new PosilkiDataTable();
            Normy                       = new NormyDataTable();
            WydaniaPosilkow             = new WydaniaPosilkowDataTable();
            Tables.Add(Posilki);
            Tables.Add(Normy);
            Tables.Add(WydaniaPosilkow);
        }
        #endregion

        #region Posilki
        public class PosilkiDataTable : DataTable
        {
            /// <summary>
            /// The name passed to the base constructor is the key Tables uses to find this table,
            /// so a fill aimed at "Posilki" writes into these predeclared columns instead of
            /// creating a new table.
            /// </summary>
            public PosilkiDataTable() : base("Posilki")
            {
                Columns.Add("Podmiot",                typeof(int));
                Columns.Add("DataPosilku",            typeof(DateTime));
                Columns.Add("Typ",                    typeof(int));
                Columns.Add("IloscDzieci",            typeof(int));
                Columns.Add("IloscPersonelu",         typeof(int));
                Columns.Add("IloscPozost",            typeof(int));
                Columns.Add("RozkladOsob",            typeof(string));
                // Because the money and percentage columns are typed decimal, a value of another
                // numeric type is converted to decimal when it is assigned, which keeps the
                // decimal unboxing casts in PosilkiRow valid.
                Columns.Add("ProcDziennegoSpozycia",  typeof(decimal));
                Columns.Add("Wartosc",                typeof(decimal));
                Columns.Add("StawkaDzienna",          typeof(decimal));
                Columns.Add("ProcentStawki",          typeof(decimal));
            }

            protected override Type GetRowType()                              { return typeof(PosilkiRow); }
            /// <summary>
            /// Together with GetRowType, this override makes NewRow and every row added by a fill
            /// come back as a PosilkiRow; without it, casting rows to PosilkiRow would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb)   { return new PosilkiRow(rb); }
        }

        public class PosilkiRow : DataRow
        {
            internal PosilkiRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Each getter unboxes the stored value directly, so reading a column that holds DBNull
            /// throws InvalidCastException instead of returning a default.
            /// </summary>
            public int      Typ                     { get { return (int)this["Typ"]; } }
            public int      IloscDzieci             { get { return (int)this["IloscDzieci"]; } }
            public int      IloscPersonelu          { get { return (int)this["IloscPersonelu"]; } }
            public int      IloscPozost             { get { return (int)this["IloscPozost"]; } }
            public string   RozkladOsob             { get { return (string)this["RozkladOsob"]; } }
            public decimal  ProcDziennegoSpozycia   { get { return (decimal)this["ProcDziennegoSpozycia"]; } }
            public decimal  Wartosc                 { get { return (decimal)this["Wartosc"]; } }
            /// <summary>
            /// StawkaDzienna, ProcentStawki and, in WydaniaPosilkowRow, Kal are the only columns
            /// these row classes let callers write; ProcentStawki has no getter, so it can be read
            /// back only through the indexer.
            /// </summary>
            public decimal  StawkaDzienna           { get { return (decimal)this["StawkaDzienna"]; } set { this["StawkaDzienna"] = value; } }
            public decimal  ProcentStawki           { set { this["ProcentStawki"] = value; } }
        }
        #endregion

        #region Normy
        public class NormyDataTable : DataTable
        {
            public NormyDataTable() : base("Normy")
            {
                Columns.Add("IdNormy",                typeof(int));
                Columns.Add("OdpTalerzowy",           typeof(decimal));
                // The primary key lets Rows.Find look up a row by IdNormy, and adding a second row
                // with the same IdNormy throws a ConstraintException.
                PrimaryKey = new DataColumn[] { Columns["IdNormy"] };
            }

            /// <summary>
            /// Returns null when no row has the given id, so read OdpTalerzowy only after checking
            /// the result.
            /// </summary>
            public NormyRow FindByIdNormy(int idNormy)                        { return (NormyRow)Rows.Find(idNormy); }

            protected override Type GetRowType()                              { return typeof(NormyRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb)   { return new NormyRow(rb); }
        }

        public class NormyRow : DataRow
        {
            internal NormyRow(DataRowBuilder rb) : base(rb) { }

            public decimal  OdpTalerzowy            { get { return (decimal)this["OdpTalerzowy"]; } }
        }
        #endregion

        #region WydaniaPosilkow
        public class WydaniaPosilkowDataTable : DataTable
        {
            public WydaniaPosilkowDataTable() : base("WydaniaPosilkow")
            {
                Columns.Add("Typ",                    typeof(int));
                Columns.Add("MasaSpozyta",            typeof(decimal));
                Columns.Add("KalSpozyte",             typeof(decimal));
                Columns.Add("Kal",                    typeof(decimal));
            }

            protected override Type GetRowType()                              { return typeof(WydaniaPosilkowRow); }
            /// <summary>
            /// As in the other tables, this override is what makes Fill and NewRow produce
            /// WydaniaPosilkowRow instances.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb)   { return new WydaniaPosilkowRow(rb); }
        }

        public class WydaniaPosilkowRow : DataRow
        {
            internal WydaniaPosilkowRow(DataRowBuilder rb) : base(rb) { }

            public int      Typ                     { get { return (int)this["Typ"]; } }
            public decimal  MasaSpozyta             { get { return (decimal)this["MasaSpozyta"]; } }
            public decimal  KalSpozyte              { get { return (decimal)this["KalSpozyte"]; } }
            public decimal  Kal                     { get { return (decimal)this["Kal"]; } set { this["Kal"] = value; } }
        }
        #endregion
    }
}
