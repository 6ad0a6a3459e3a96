/*
 * Test screen for TeamControlPanel: it builds a rotating room and a panel on test data, then maps
 * keys to paging, scrolling and list-type choices. Closing the panel commits its changes when the
 * close event asks for it, and hides the panel either way.
 */
using System.Windows.Forms;


namespace torsaNix.Screens
{
	class TeamControlPanelTestScreen: IScreen, torsaNix.Helpers.IKeyboardListener
	{
		private QuizForm _engine;
    private torsaNix.Screens.TeamControlPanel _panel;

    Brume.BrumeSphereTextured _room;

    public TeamControlPanelTestScreen()
		{
			_engine = QuizForm.Engine;

      _engine.GlobalAmbientLight = System.Drawing.Color.White;

      _engine.RegisterListener(this);

      _room = Helpers.ScreenHelpers.CreateRoom();

      _panel = new torsaNix.Screens.TeamControlPanel(_engine);        
      _panel.UseTestData = true;
      _panel.Close += new torsaNix.Screens.TeamControlPanel.CloseEventHandler(_panel_Close);

      AddScreenComponent(_panel);
		}

    /// <summary>
    /// When commit is true, Commit runs before Hide.
    /// </summary>
    private void _panel_Close(object sender, bool commit)
    {            
      if (commit)
      {
        _panel.Commit();
      }      
      _panel.Hide();
    }

		public void OnKeyDown(KeyEventArgs e)
		{
      // Ambient light and the demographic test-data flag are set on every key press before the key
      // is handled, so holding Shift while choosing a list type selects demographic test data.
      _engine.GlobalAmbientLight = System.Drawing.Color.White;

      _panel.UseDemographicGroupsTestData = e.Shift;

			switch(e.KeyCode)
			{
        case Keys.PageDown:
        {
          _panel.PageDown();
          break;
        }
        case Keys.PageUp:
        {
          _panel.PageUp();
          break;
        }
        case Keys.Down:
        {
          _panel.ScrollDown();
          break;
        }
        case Keys.Up:
        {
          _panel.ScrollUp();
          break;
        }
        case Keys.E:
        {
          // E, R, T and W each set a list type and then show the panel.
          _panel.ListType = TeamControlPanel.ListTypeEnum.TeamsTotalScores;
          _panel.Show();
          break;
        }
        case Keys.Home:
        {
          _panel.Home();
          break;
        }
        case Keys.End:
        {
          _panel.End();
          break;
        }
        // Left, Right and S are caught and ignored.
        case Keys.Left:
        case Keys.Right:
        case Keys.S:
        {
          break;
        }
        case Keys.R:
        {
          _panel.ListType = TeamControlPanel.ListTypeEnum.TeamsResponsePoints;
          _panel.Show();
          break;
        }
        case Keys.T:
        {
          _panel.ListType = TeamControlPanel.ListTypeEnum.TeamsTotalScoresResponsePoints;
          _panel.Show();
          break;
        }
        case Keys.W:
        {
          _panel.ListType = TeamControlPanel.ListTypeEnum.Teams50;
          _panel.Show();
          break;
        }
        case Keys.H:
        {
          _panel.Hide();
          break;
        }
      }
		}
	}
}
