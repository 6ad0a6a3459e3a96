using System;

namespace BuzzerHAL
{
    /// <summary>
    /// The buttons pressed in one buzz. Serializable because it crosses .NET Remoting (ReplySvr).
    /// </summary>
    [Serializable]
    public class ButtonStates
    {
        private const string Letters = "ABCDEFG";

        public bool A { get; set; }
        public bool B { get; set; }
        public bool C { get; set; }
        public bool D { get; set; }
        public bool E { get; set; }
        public bool F { get; set; }
        public bool G { get; set; }
        public bool Red { get; set; }

        private bool[] Answers
        {
            get { return new bool[] { A, B, C, D, E, F, G }; }
        }

        /// <summary>A..G give 1..7; red (or nothing) gives 0.</summary>
        public int AsInt()
        {
            int index = Array.IndexOf(Answers, true);
            return index + 1;
        }

        /// <summary>"A".."G" for an answer button, "R" for red, empty when nothing is pressed.</summary>
        public string AsString()
        {
            int n = AsInt();
            if (n > 0)
            {
                return Letters[n - 1].ToString();
            }
            return Red ? "R" : string.Empty;
        }
    }
}
