namespace CytaDex
{
    /// <summary>
    /// Slider or poster image, by its absolute URL.
    /// </summary>
    public class Banner
    {
        public string Source { get; set; }
    }
}
