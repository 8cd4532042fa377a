/*
 * Loads into a caller-supplied DataSet the Normy rows of the GrupaNorm that GRUPYPOSILKOW assigns
 * to one meal group. The daily report later finds these rows by IdNormy to weigh plate waste.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Infra.Bazy;

namespace ObiadekWydruki.Klasy
{
    class Normy
    {
        private DostepBd baza;

        public Normy(string pCS )
        {
            this.baza = FabrykaDostepu.DajDostepBd(pCS );
        }

        /// <summary>
        /// "Normy" is passed as the target table name, and the same ds is returned so calls can be
        /// chained.
        /// </summary>
        public DataSet DajNormy(int pPodmiot, int pGrupaPosilkow, DataSet ds)
        {
            string select = @"
select * from Normy 
where exists(select * from GRUPYPOSILKOW  where 
                                             GRUPYPOSILKOW.Podmiot=@0 and
                                             GRUPYPOSILKOW.IdGrupy=@1 and
                                             GRUPYPOSILKOW.GrupaNorm=NORMY.GrupaNorm)
";
            this.baza.PolDajDS_DA(select, "Normy", ds,
                                               pPodmiot, DbType.Int32, 32,
                                               pGrupaPosilkow, DbType.Int32, 32);

            return ds;
        }
    }
}
