/*
 * Holds banner and poster lists, filled by REST.GetHomeLayout from JSON.
 */
using System.Collections.Generic;

namespace CytaDex
{
    public class HomeLayout
    {
        public List<Banner> Banners { get; set; }
        public List<Poster> Posters { get; set; }
    }
}
