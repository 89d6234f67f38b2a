namespace CytaDex
{
    /// <summary>
    /// A home page poster: Loc picks the banner_N placeholder and Link is the maker it searches.
    /// </summary>
    public class Poster
    {
        public int Loc { get; set; }
        public string Link { get; set; }
        public Banner Banner { get; set; }
    }
}
