/*
 * Contract for a score screen that restarts the quiz, advances or closes.
 */
namespace torsaNix.Interfaces
{
  interface IScoreScreen
  {
    void RestartQuiz();
    bool HasNext();
    void Next();
    void Close();
  }
}
