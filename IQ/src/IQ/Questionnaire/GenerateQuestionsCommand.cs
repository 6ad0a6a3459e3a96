using IQLib;

namespace IQ.Questionnaire
{
    /// <summary>Generates questions for the quiz; no generator is part of this editor.</summary>
    internal class GenerateQuestionsCommand
    {
        public void Execute()
        {
            Utils.NYI();
        }
    }
}
