/*
 * Gives each subcategory a rising CrtId from one static counter shared by every instance, so
 * background colours alternate Bisque, White across the whole app.
 */
using System.Threading;
using Xamarin.Forms;

namespace CytaDex
{
    public class SubCategories
    {
        private static int nextId = 0;
        public int Id { get; set; } 
        public int Parent { get; set; }
        public string Name { get; set; }
        public int CrtId { get; private set; }
        public SubCategories()
        {
            this.CrtId = Interlocked.Increment(ref nextId);
        }
        public Color BackgroundColor { get => CrtId % 2 == 0 ? Color.White : Color.Bisque; }

    }
}
