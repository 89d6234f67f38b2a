namespace CytaDex
{
    /// <summary>
    /// A favourite entry, holding only the product Id.
    /// </summary>
    public class FAV
    {
        public int Id { get; set; }
    }
}
