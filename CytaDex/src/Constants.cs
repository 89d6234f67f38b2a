using System.Collections.Generic;

namespace CytaDex
{
    /// <summary>
    /// Fixed lists shared by the order forms.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Romania's counties and Bucuresti, for the billing and delivery pickers.
        /// </summary>
        public static readonly List<string> Judete = new List<string>
        {
            "Alba", "Arad", "Arges", "Bacau", "Bihor", "Bistrita-Nasaud", "Botosani", "Braila", "Brasov",
            "Bucuresti", "Buzau", "Calarasi", "Caras-Severin", "Cluj", "Constanta", "Covasna", "Dambovita",
            "Dolj", "Galati", "Giurgiu", "Gorj", "Harghita", "Hunedoara", "Ialomita", "Iasi", "Ilfov",
            "Maramures", "Mehedinti", "Mures", "Neamt", "Olt", "Prahova", "Salaj", "Satu Mare", "Sibiu",
            "Suceava", "Teleorman", "Timis", "Tulcea", "Valcea", "Vaslui", "Vrancea"
        };
    }
}
