using System;

namespace iQSettings
{
    /// <summary>
    /// One step shown after a question ends. The list is kept in quizshow.settings (BinaryFormatter)
    /// in the order setup gives it; the quiz screen tells the steps apart by their class.
    /// </summary>
    [Serializable]
    public abstract class EndOfQuestionAction
    {
        private bool _actionOn;

        public bool ActionOn
        {
            get { return _actionOn; }
            set { _actionOn = value; }
        }

        public abstract string Description { get; }

        public override string ToString()
        {
            return Description;
        }
    }

    [Serializable]
    public class ActionCorrectAnswer : EndOfQuestionAction
    {
        public override string Description
        {
            get { return "Show the correct answer"; }
        }
    }

    [Serializable]
    public class ActionShowCorrectIncorrectCount : EndOfQuestionAction
    {
        public override string Description
        {
            get { return "Show the number of correct and incorrect answers"; }
        }
    }

    [Serializable]
    public class ActionShowScores : EndOfQuestionAction
    {
        public override string Description
        {
            get { return "Show the scores"; }
        }
    }

    [Serializable]
    public class ActionShowChart : EndOfQuestionAction
    {
        public override string Description
        {
            get { return "Show the response chart"; }
        }
    }

    [Serializable]
    public class ActionNextQuestion : EndOfQuestionAction
    {
        public override string Description
        {
            get { return "Go to the next question"; }
        }
    }
}
