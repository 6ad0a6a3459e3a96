namespace BuzzerHAL
{
    /// <summary>What a buzzer system can do; the quiz screens choose their flow from it.</summary>
    public class Capabilities
    {
        public bool NeedsSignOn { get; set; }
        public bool HasAutoLockout { get; set; }
        public bool HasMultiButton { get; set; }
        public bool HasRedButton { get; set; }
        public bool isSlowDevice { get; set; }
    }
}
