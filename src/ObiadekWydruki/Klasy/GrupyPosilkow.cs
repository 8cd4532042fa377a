/*
 * Looks up the NazwaGrupy of one meal group for a Podmiot. The daily report shows it in its
 * subtitle.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Infra.Bazy;

namespace ObiadekWydruki.Klasy
{
    class GrupyPosilkow
    {
        private DostepBd baza;


        public GrupyPosilkow(string pCS )
        {
            this.baza = FabrykaDostepu.DajDostepBd(pCS );
        }


        public string DajNazwe (int pPodmiot, int pIdGrupy)
        {
            string nazwa = this.baza.PolDajStr("select NazwaGrupy from GrupyPosilkow where Podmiot=@0 and IdGrupy=@1",
                                        pPodmiot, DbType.Int32, 32,
                                        pIdGrupy, DbType.Int32, 32);

            return nazwa;
        }
    }
}
