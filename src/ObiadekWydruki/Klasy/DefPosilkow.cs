/*
 * Reads the Typ values that DEFPOSILKOW assigns to one group of one Podmiot, for building a meal
 * filter. Each instance gets its own database access object from the connection string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Infra.Bazy;

namespace ObiadekWydruki.Klasy
{
    class DefPosilkow
    {
        private DostepBd baza;

        public DefPosilkow(string pCS )
        {
            this.baza = FabrykaDostepu.DajDostepBd(pCS );
        }

        /// <summary>
        /// Returns the Typ of each matching row with Typ above zero, or null when none match.
        /// Callers must treat null as a group with no meals.
        /// </summary>
        public int[] DajPosilkiWGrupieBezInwentaryzacji (int pPodmiot, int pIdGrupy)
        {
            DataTable dt = new DataTable();
            string select = @"
select * from DEFPOSILKOW
  where DEFPOSILKOW.Podmiot=@0 and DEFPOSILKOW.IdGrupy=@1 and DEFPOSILKOW.Typ>0";
            dt = this.baza.PolDajDT_DA(select, "Posilki",
                                        pPodmiot, DbType.Int32, 32,
                                        pIdGrupy, DbType.Int32, 32);

            if (dt == null || dt.Rows.Count == 0) return null;

            int[] ret = new int[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ret[i] = int.Parse(dt.Rows[i]["Typ"].ToString());
            }
            return ret;
            }

    }
}
