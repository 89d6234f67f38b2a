namespace CytaDex
{
    /// <summary>
    /// One product line of a past order.
    /// </summary>
    public class OrderItems
    {
        public string Name { get; set; }
        public int Quantity { get; set; }
        public string Price { get; set; }
    }
}
