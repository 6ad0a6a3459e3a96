/*
 * Holds one time in milliseconds paired with one vote string, both as settable properties.
 */
namespace torsaNix.Controls
{
    internal class DisplayData
    {
        public long TimeMs
        {
            get;
            set;
        }

        public string Vote
        {
            get;
            set;
        }

        public DisplayData()
        {

        }
    }
}
