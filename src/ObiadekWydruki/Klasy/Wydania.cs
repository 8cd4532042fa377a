/*
 * Fetches one day's issue rows from table-valued SQL functions into the "WydaniaPosilkow" table of
 * a caller-supplied DataSet. It can fetch for all meals or for one group only.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Infra.Bazy;

namespace ObiadekWydruki.Klasy
{
    class Wydania
    {
        private DostepBd baza;

        public Wydania(string pCS )
        {
            this.baza = FabrykaDostepu.DajDostepBd(pCS );
        }

        /// <summary>
        /// pData is passed with its time part, not cut to the date as in Posilki. The same pDS is
        /// returned.
        /// </summary>
        public DataSet DajWydaniaNaDzien (int pPodmiot, DateTime pData, DataSet pDS)
        {
            this.baza.PolDajDS_DA( "select * from dbo.FunkcjaWydaniaPosilkowWszystkieNaDzien(@0, @1)", 
                          "WydaniaPosilkow",  pDS, 
                          pPodmiot, DbType.Int32, 1,
                          pData, DbType.DateTime, 10);

            return pDS;
        }

        /// <summary>
        /// Same as DajWydaniaNaDzien with the group as the middle argument. The report calls this
        /// one only when the group is not 0.
        /// </summary>
        public DataSet DajWydaniaGrupyNaDzien(int pPodmiot, int pGrupa, DateTime pData, DataSet pDS)
        {

            this.baza.PolDajDS_DA("select * from dbo.FunkcjaWydaniaPosilkowGrupaNaDzien(@0, @1, @2)", 
                          "WydaniaPosilkow", pDS, 
                          pPodmiot, DbType.Int32, 1,
                          pGrupa, DbType.Int32, 1,
                          pData, DbType.DateTime, 10);
            return pDS;
        }

    }
}
