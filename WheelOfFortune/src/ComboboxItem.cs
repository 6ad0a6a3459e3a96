/*
 * Pairs display text with an integer value, and ToString returns the text so a combo box shows the
 * text.
 */
namespace WheelOfFortune
{
    public class ComboboxItem
    {
        public string Text { get; set; }
        public int Value { get; set; }

        public override string ToString()
        {
            return Text;
        }

    }
}
