/*
 * Pairs an integer Id with an integer Q, nothing more.
 */
namespace CytaDex
{
    public class SC
    {
        public int Id { get; set; }
        public int Q { get; set; }
    }
}
