using System.Drawing;
using torsaNix.Helpers;

namespace torsaNix.Screens
{
    /// <summary>
    /// One row of the team control panel: a copy of a team's (or a group's) data that the panel
    /// edits until Commit writes it back to the team.
    /// </summary>
    public class TeamItemData
    {
        public string Name { get; set; }
        public string DemographicGroup { get; set; }
        public string Answer { get; set; }
        public int TotalScore { get; set; }
        public long Time { get; set; }
        public int Points { get; set; }
        public float TimeUsed { get; set; }
        public int KeypadId { get; set; }
        /// <summary>
        /// 1-based position in the displayed list.
        /// </summary>
        public int Index { get; set; }
        public Color Color { get; set; }
        public Team Team { get; set; }
        public bool Excluded { get; set; }
        public Rectangle BoundingBox { get; set; }

        public bool InDemographicGroup
        {
            get { return !string.IsNullOrEmpty(DemographicGroup); }
        }

        /// <summary>
        /// The name, followed by the group in parentheses for a team in a group.
        /// </summary>
        public string DisplayName
        {
            get { return InDemographicGroup ? string.Format("{0} ({1})", Name, DemographicGroup) : Name; }
        }
    }
}
