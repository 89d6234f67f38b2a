namespace CytaDex
{
    /// <summary>
    /// One product category.
    /// </summary>
    public class Categories
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
