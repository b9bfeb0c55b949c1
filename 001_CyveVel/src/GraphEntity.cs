/*
 * Pairs a date string with a numeric amount, both settable after construction.
 */
namespace CyveVel
{
    public class GraphEntity
    {
        /// <summary>
        /// Stored as given, unparsed.
        /// </summary>
        public string Date { get; set; }
        public double Amount { get; set; }

        public GraphEntity(string date, double amount)
        {
            Date = date;
            Amount = amount;
        }
    }
}
