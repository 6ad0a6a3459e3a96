/*
 * Shows a screen with a single back button placed at (400, 400). Clicking it sets a flag that Done
 * reports, and the render, move and after-render overrides only defer to the base class.
 */
using torsaNix.Meshes;

namespace torsaNix.Screens
{
  /// <summary>
  /// Display credits
  /// </summary>
  class CreditsScreen : IScreen
  {
    #region Variables
    private torsaNix.Meshes.Button _back;
    /// <summary>
    /// Starts false and is never reset, so once back is clicked Done stays true for this instance.
    /// </summary>
    private bool _done;
    #endregion

    #region Constructor
    public CreditsScreen() 
    {
      _back = new torsaNix.Meshes.Button("back", "back", 400, 400);
      _back.Click += new torsaNix.Meshes.Button.ClickHandler(_back_Click);

      AddScreenComponent(_back);
    }
    #endregion

    #region Methods
    void _back_Click()
    {
      _done = true;
    }

    public override void AfterRendering()
    {
      base.AfterRendering();
    }

    public override void RenderScene()
    {
      base.RenderScene();
    }

    public override void MoveScene(float fElapsedTime)
    {
      base.MoveScene(fElapsedTime);
    }

    public override bool Done()
    {
      return _done;
    }
    #endregion
  }
}
