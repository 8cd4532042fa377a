// Stand-in for Infra.Formy, the maker's forms library (not to be had here): only the report scaling.
using System.Linq;
using C1.Win.C1Report;

namespace Infra.Formy
{
    public class SkalowanieRaportow
    {
        private const double SZEROKOSC_A4 = 11906;   // 210 mm w twipsach, strona pionowa

        // Zwęża pola proporcjonalnie, aby raport zmieścił się między lewym i prawym marginesem strony A4
        public void DostusujSzerokoscDoStrony(C1Report raport)
        {
            double szerokoscStrony = SZEROKOSC_A4 - raport.Layout.MarginLeft - raport.Layout.MarginRight;
            double szerokoscRaportu = raport.Fields.Select(p => p.Left + p.Width).DefaultIfEmpty(0).Max();
            if (szerokoscRaportu <= szerokoscStrony) return;

            double skala = szerokoscStrony / szerokoscRaportu;
            foreach (Field pole in raport.Fields)
            {
                pole.Left  = pole.Left * skala;
                pole.Width = pole.Width * skala;
            }
        }
    }
}
