/*
 * Carries one print job's values from the XML file and the command line into the report form.
 * Fields never assigned keep their initializers, so both dates default to today.
 */
using System;

namespace ObiadekWydruki.Obiekty
{
    class ParametryWydruku
    {
        #region Polya
        public string               cs                  ;
        public int                  podmiot             ;
        public int                  kodWydruku          ;
        public string               placowkaNazwa       = "";
        public string               placowkaAdres       = "";
        public string               obiadekWersja       = "";
        public DateTime             dataWydruku         = DateTime.Today;
        public int                  grupaPosilkow       ;
        public string               plikWydruk          = "";
        public DateTime             dataNaDzien         = DateTime.Today;
        #endregion

    }
}
