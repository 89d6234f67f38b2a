/*
 * Holds one attribute as group name, name and value strings.
 */
namespace CytaDex
{
    public class ProductAttributes
    {
        public string GroupName { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }

    }
}
