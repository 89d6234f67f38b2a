namespace CytaDex
{
    /// <summary>
    /// The signed-in customer; its Email looks up the saved addresses.
    /// </summary>
    public class Customer
    {
        public string Email { get; set; }
    }
}
