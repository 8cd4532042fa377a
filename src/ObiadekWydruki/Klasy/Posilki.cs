/*
 * Loads one day's meals for a Podmiot into the "Posilki" table of a caller-supplied DataSet. Each
 * meal is joined to its DefPosilkow definition and to the summed WartoscP of its WYDANIE rows.
 * StawkaDzienna and ProcentStawki come back as 0, and FrmRaportDzienny computes them afterwards.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Infra.Bazy;

namespace ObiadekWydruki.Klasy
{
    class Posilki
    {
        private DostepBd baza;

        public Posilki(string pCS )
        {
            this.baza = FabrykaDostepu.DajDostepBd(pCS );
        }


        public DataSet DajPosilkiDnia( int pPodmiot, DateTime pData, string pFiltr ,DataSet ds)
        {
            // The filter from FiltrGrupyDoSQL names a bare Typ, so it is qualified as POSILKI.Typ,
            // because DefPosilkow and WYDANIE also have a Typ column. It is wrapped in parentheses
            // so its or-terms stay inside the and. For example, " Typ=3 or  Typ=5" becomes " and (
            // POSILKI.Typ=3 or  POSILKI.Typ=5)". An empty filter adds nothing.
            if (pFiltr.Length > 0)
            {
                pFiltr = " and (" + pFiltr.Replace("Typ", "POSILKI.Typ") + ")";
            }


            // The inner join to WYDANIE leaves out meals that have no issue rows. Every
            // non-aggregated column must appear in the group by, so any column added to the select
            // list must be added there too.
            string select = @"
select POSILKI.*, DEFPOSILKOW.NazwaPosilku, DEFPOSILKOW.ProcDziennegoSpozycia, 
      convert(decimal(16,2), Sum(WYDANIE.WartoscP)) as Wartosc,
      0 as StawkaDzienna,
      0 as ProcentStawki

from Posilki
   inner join DefPosilkow on POSILKI.Podmiot=DEFPOSILKOW.Podmiot and POSILKI.Typ=DEFPOSILKOW.Typ
   INNER JOIN WYDANIE ON WYDANIE.Podmiot=POSILKI.Podmiot and WYDANIE.DaTaPosilku=POSILKI.DataPosilku and WYDANIE.Typ=POSILKI.Typ

 where POSILKI.Podmiot=@0 and POSILKI.DataPosilku=@1 " + pFiltr +@"

 group by POSILKI.Podmiot, POSILKI.DataPosilku, POSILKI.Typ, 
                  POSILKI.IloscDzieci, POSILKI.IloscPersonelu, POSILKI.IloscPozost, POSILKI.IloscStraconych,
                  POSILKI.RozkladOsob, POSILKI.Menu, POSILKI.Oper, POSILKI.DataCzas, DEFPOSILKOW.NazwaPosilku,
                  DEFPOSILKOW.ProcDziennegoSpozycia
";

            // pData.Date drops the time of day, so any time on that day matches DataPosilku.
            this.baza.PolDajDS_DA(select, "Posilki", ds,
                                               pPodmiot, DbType.Int32, 32,
                                               pData.Date, DbType.DateTime, 10);

            // The key on Podmiot, DataPosilku and Typ makes each meal row unique within the table.
            ds.Tables["Posilki"].PrimaryKey = new DataColumn[ 3]{ds.Tables["Posilki"].Columns["Podmiot"],
                                                                 ds.Tables["Posilki"].Columns["DataPosilku"],
                                                                 ds.Tables["Posilki"].Columns["Typ"]};

            return ds;
        }
    }
}
