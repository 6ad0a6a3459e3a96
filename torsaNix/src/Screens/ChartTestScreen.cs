/*
 * Test screen that fills TeamTracker with random teams, votes and demographic groups and shows the
 * results in a ChartMesh on key presses. The constructor sets the engine colours, registers for
 * keyboard input, adds the chart and generates a first data set. S and G regenerate the data
 * before each Reset and Show, and H hides the chart.
 */
using System;
using System.Windows.Forms;

using torsaNix.Meshes;


namespace torsaNix.Screens
{
	class ChartTestScreen: IScreen, torsaNix.Helpers.IKeyboardListener
	{
		private QuizForm _engine;
    private torsaNix.Meshes.ChartMesh _chart;

    /// <summary>
    /// Number of answer letters used for votes: GenerateData sets it, and the S key cuts the answer
    /// list to it. The field is static, so every instance shares it.
    /// </summary>
    static int _numAnswers = 7;
  
    public ChartTestScreen()
		{
			_engine = QuizForm.Engine;

      _engine.BackColor = System.Drawing.Color.DarkBlue;
      _engine.GlobalAmbientLight = System.Drawing.Color.White;

      _engine.RegisterListener( this );

      _chart = new ChartMesh(_engine);
      AddScreenComponent(_chart);


      GenerateData();
		}

    private static void GenerateData()
    {
      Random rand = new Random();
      // Clearing first makes each call start from an empty tracker, so team ids 1 and up are
      // fresh.
      Helpers.TeamTracker.Instance.Clear();

      String[] demographicGroups = { "Children", "Female", "Male" };

      // rand.Next(8) gives 0 to 7. Each team's vote is a letter among the first _numAnswers, from
      // A for index 0 up to G for 6.
      _numAnswers = rand.Next(8);
      // *** Random Answers ***
      for (int i = 1; i <= rand.Next(25, 250); i++)
      {
        Helpers.Team team = Helpers.TeamTracker.Instance.AddTeam( i,  "Team " + i);

        int randomTeam = rand.Next(_numAnswers);        
        String lastVote = String.Empty;
        switch (randomTeam)
        {
          case 0:
            lastVote = "A";
            break;
          case 1:
            lastVote = "B";
            break;
          case 2:
            lastVote = "C";
            break;
          case 3:
            lastVote = "D";
            break;
          case 4:
            lastVote = "E";
            break;
          case 5:
            lastVote = "F";
            break;
          case 6:
            lastVote = "G";
            break;
        }
        team.LastVote = lastVote;

        int randomDemo = rand.Next(demographicGroups.Length);
        team.DemographicGroup = demographicGroups[randomDemo];
      }

      Helpers.TeamTracker.Instance.DemographicVotes(null);
    }


    public void OnKeyDown(KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
        case Keys.S:
        {

          GenerateData();

          _chart.Title = "Title of the Chart";
          String[] answers = new String[] 
                    {  "This is answer A", 
                       "This is answer B", 
                       "This is answer C", 
                       "This is answer D", 
                       "This is answer E",
                       "This is answer F",
                       "This is answer G" };

          // The chart gets only as many labels as letters were drawn from, so _numAnswers 3 keeps
          // answers A to C.
          String[] choosedAnswers = new String[_numAnswers];
          Array.Copy( answers, 0, choosedAnswers, 0, _numAnswers );
          _chart.Answers = choosedAnswers;
          _chart.Reset(Helpers.TeamTracker.Instance.GetStatistics(null), "");
          _chart.Show();
          break;
        }
        case Keys.G:
        {
          GenerateData();

          _chart.Title = "Title of the Chart";
          _chart.Answers = new String[] 
                    {  "This is answer A", 
                       "This is answer B", 
                       "This is answer C", 
                       "This is answer D", 
                       "This is answer E",
                       "This is answer F",
                       "This is answer G" };

          // Demographic view: all seven labels, with data from DemographicVotes instead of
          // GetStatistics.
          _chart.Reset( Helpers.TeamTracker.Instance.DemographicVotes(null), "");
          _chart.Show();
          break;
        }
        case Keys.H:
        {
          _chart.Hide();
          break;
        }        
			}
		}
	}
}
