/*
 * Fills the team tracker with 100 synthetic teams and commits random votes for every slide in the
 * quiz. It then writes the score table to test.csv in the working directory, and exports the
 * analyzer data to ea.xml in the user's Personal folder.
 */
using System;
using torsaNix.Helpers;
using System.Data;
using IQLib;
using System.IO;

namespace torsaNix.UTest
{
    class DataExportTest
    {
        public static void Test()
        {
            TeamTracker.Instance.Clear();
            int NumTeams = 100;
            for (int i = 1; i <= NumTeams; i++)
            {
                string name = string.Format("Team {0}", i);
                TeamTracker.Instance.AddTeam(i, name);
            }
            // For each slide, team fields are set first, then CurrentSlide, then the commit and
            // reset. This mirrors the order a live vote goes through.
            for(int s=0;s<QuizForm.SlideStore.Count;s++)
            {
                for (int i = 0; i < NumTeams; i++)
                {
                    Team t = TeamTracker.Instance[i];
                    t.LastVote = RandomVote();
                    t.PointsAtVote = 10;
                    t.PenaltyPointsAtVote = 2;
                    t.DemographicGroup = string.Format("Group {0}", RandomVote());
                }
                QuizForm.CurrentSlide = s;
                TeamTracker.Instance.CommitVotes(RandomVote(), 2);
                TeamTracker.Instance.Reset(s, null);
            }
            TeamTracker.Instance.GetScoreData(QuizForm.SlideStore);
            using (TextWriter writer = new StreamWriter("test.csv") )
            {
                DataTable table = TeamTracker.Instance.GetScoreData(QuizForm.SlideStore);
                CsvWriter.WriteToStream(writer, table, true, true);
            }
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            AnalyzerExporter.Export(Path.Combine(path, "ea.xml"));
        }

        /// <summary>
        /// Next(5) yields 0 to 4, so the result is one of A to E. Each call seeds from a fresh GUID
        /// hash, so rapid back-to-back calls do not share a time-based seed.
        /// </summary>
        public static string RandomVote()
        {
            Random rnd = new Random(Guid.NewGuid().GetHashCode());
            switch (rnd.Next(5))
            {
                case 0 :
                    return "A";
                case 1:
                    return "B";
                case 2:
                    return "C";
                case 3:
                    return "D";
                case 4:
                    return "E";
                case 5:
                    return "F";
                case 6:
                    return "G";
            }
            return "G";
        }
    }
}
