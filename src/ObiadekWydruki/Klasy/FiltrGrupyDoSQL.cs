/*
 * Turns a meal group into an SQL condition on a bare Typ column. For a real group it looks the
 * types up through DefPosilkow.
 */
using System.Data.SqlClient;
using Infra.Bazy;

namespace ObiadekWydruki.Klasy
{
    class FiltrGrupyDoSQL
    {

        private DostepBd baza;

        // Tworzenie obiektu
        public FiltrGrupyDoSQL( string pCS )
        {
            this.baza =  FabrykaDostepu.DajDostepBd( pCS );
        }

        /// <summary>
        /// Group 0 gives " Typ &gt; 0". Types 3 and 5 give " Typ=3 or  Typ=5". A group with no
        /// defined types gives " Typ is null", so no meal matches.
        /// </summary>
        public string DajStringBezInwentaryzacji (int pPodmiot, int pIdGrupy )
        {
            if( pIdGrupy == 0) 
            {
                return " Typ > " + pIdGrupy.ToString();
            }

            // A second access object is created on the connection string read back from this one.
            DefPosilkow defPosilkow = new DefPosilkow(this.baza.DajConnectionString());
            int[] defPosilkowTyp = defPosilkow.DajPosilkiWGrupieBezInwentaryzacji(pPodmiot, pIdGrupy);
            string retStr = "";

            // Grupa bez definicji posiłków - filtr nie wybiera żadnego posiłku
            if (defPosilkowTyp == null) return " Typ is null";

            for (int i = 0; i < defPosilkowTyp.Length; i++)
            {
                if (!string.IsNullOrEmpty(retStr)) retStr += " or ";
                retStr += " Typ=" + defPosilkowTyp[i].ToString();
            }
            return retStr;
        }
    }
}
