/*
 * Contract for scene parts driven each frame: step by elapsed time, render, hide, show.
 */
namespace torsaNix.Screens
{
  interface IScreenComponent
  {
    void MoveScene(float fElapsedTime);
    void RenderScene();
    void Hide();
    void Show();
  }
}
