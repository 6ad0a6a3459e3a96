/*
 * Keeps the quiz's roster of Team objects in one array and answers the questions asked about it:
 * counts, sorted rankings, per-group scores and vote tallies, score commits and export tables. A
 * single shared instance is created lazily from settings through Instance and filled with the
 * active teams and their avatar bitmaps. The roster can then grow through AddTeam, shrink through
 * DeleteTeam, or be replaced wholesale through MaxTeams, Clear or Deserialize. For each question,
 * teams vote, then CommitVotes, GetDroppedTeams or HandleLastManStanding read each team's
 * LastVote, and only after that Reset saves the vote and clears the per-question fields. Two flags
 * drive most filters: Excluded removes a team from rankings, scoring and statistics, while
 * Disabled only stops it from counting as a pending voter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using Settings = iQSettings;
using IQLib;
using System.IO;
using torsaNix.Properties;

namespace torsaNix.Helpers
{
    /// <summary>
    /// Marked serializable, but Serialize writes only the teams array, and the two static fields
    /// below are never part of an instance's serialized state.
    /// </summary>
    [Serializable]
    public class TeamTracker
    {

        /// <summary>
        /// Lazily created shared instance; it is null until Instance is first read, and null again
        /// after Dispose.
        /// </summary>
        private static TeamTracker _instance = null;
        /// <summary>
        /// Lock object guarding both the creation and the reset of the shared instance.
        /// </summary>
        private static Object _syncRoot = new Object();
        /// <summary>
        /// The roster; its length is the capacity reported by MaxTeams and ActiveTeams, and slots
        /// the constructor does not fill stay null.
        /// </summary>
        private Team[] _teams;

        public int MaxTeams
        {
            get { return _teams.Length; }
            // Setting the capacity allocates a new empty array and discards every team held so
            // far, so this is a reset, not a resize; Clear relies on this by setting zero.
            set { _teams = new Team[value]; }
        }

        public int EnabledTeams
        {
            get
            {
                // Counts teams whose Disabled flag is clear; an excluded team still counts here
                // unless it is also disabled.
                int count = 0;
                foreach (Team team in _teams)
                {
                    if (!team.Disabled) { count++; }
                }
                return count;
            }
        }

        /**
         * Retrieve an array of enabled Teams
         **/
        public Team[] GetEnabledTeams()
        {
            // Sized from EnabledTeams so the second pass fills it exactly, in roster order; both
            // passes read the same flag, so the index stays in range as long as no flag changes in
            // between.
            Team[] enabledTeams = new Team[this.EnabledTeams];
            int i = 0;
            foreach (Team team in _teams) {
                if (!team.Disabled) { enabledTeams[i++] = team; }
            }
            return enabledTeams;
        }

        /**
         * Retrieve an array of all Teams
         **/
        public Team[] GetAllTeams() {
            // Returns the internal array itself, not a copy, so changes the caller makes to its
            // elements go straight into the roster.
            return _teams;
        }

        public int NonExcludedTeams
        {
            get
            {
                // Counts teams that are not excluded, whatever their Disabled flag.
                int count = 0;
                foreach (Team team in _teams)
                {
                    if (!team.Excluded) { count++; }
                }
                return count;
            }
        }

        public int ActiveTeams
        {
            get
            {
                // Reports the array length, the same value as MaxTeams, counting every slot
                // whatever its flags.
                return _teams.Length;
            }
        }

        public static TeamTracker Instance
        {
            get
            {
                // The null check and the creation happen inside one lock, so concurrent first
                // reads all receive the same instance.
                lock (_syncRoot)
                {
                    if (_instance == null)
                        _instance = new TeamTracker();
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Drops the shared instance so that the next Instance read builds a new tracker from the
        /// current settings; references already held to the old tracker keep working on its own
        /// array.
        /// </summary>
        public static void Dispose()
        {
            lock (_syncRoot)
            {
                _instance = null;
            }
        }

        /**
         * Load the default settings in the constructor.
         */
        public TeamTracker()
        {
            // Any failure while reading settings is logged and swallowed, leaving whichever teams
            // were filled before the failure.
            try
            {
                // Capacity is the configured player count; when fewer names are active, the
                // trailing slots remain null.
                this.MaxTeams = Settings.Settings.NumPlayers;

                System.Collections.Specialized.StringCollection teamNames = Settings.Settings.TeamNames;
                // counter is the next free slot and advances only for active names, while i stays
                // the index into the settings lists; for names X, Y, Z with Y inactive, X goes to
                // slot 0 with avatar 0 and Z to slot 1 with avatar 2.
                int counter = 0;
                for (int i = 0; i < teamNames.Count; i++)
                {
                    if (Settings.Settings.IsTeamActive(teamNames[i]))
                    {
                        _teams[counter] = new Team(teamNames[i]);
                        // Avatars is indexed in parallel with TeamNames, so each name keeps its
                        // own avatar file even when earlier names are skipped.
                        string fullName = System.IO.Path.Combine(Settings.Settings.AvatarDir, Settings.Settings.Avatars[i]);
                        if (System.IO.File.Exists(fullName))
                        {
                            try
                            {
                                // A file that exists but cannot be read as an image leaves the
                                // team without a bitmap; the failure is logged and construction
                                // continues with the next name.
                                _teams[counter].Avatar = (Bitmap)Image.FromFile(fullName);
                            }
                            catch (Exception ex)
                            {
                                _teams[counter].Avatar = null;
                                Brume.BrumeLog.error(this, String.Format("Cannot load avatar '{0}'", fullName));
                                Brume.BrumeLog.error(this, ex.ToString());
                            }
                            // The file name is recorded even when the bitmap failed to load.
                            _teams[counter].AvatarName = Path.GetFileName(fullName);
                        }
                        counter++;
                    }
                }
            }
            catch (Exception ex)
            {
                Brume.BrumeLog.error(this, ex.ToString());
            }
        }

        public void Serialize(System.IO.Stream fs)
        {
            // Writes only the teams array with BinaryFormatter; Deserialize expects the same shape
            // back.
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(fs, _teams);
        }

        public void Deserialize(System.IO.Stream fs)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // Replaces the whole roster with the deserialized array; the cast throws if the stream
            // holds anything other than a Team array.
            _teams = (Team[])formatter.Deserialize(fs);
        }

        public bool HasMultipleLosers
        {
            get
            {
                // Reads the shared instance's ranking, not this object's. It compares the final
                // two entries of Sorted, which leaves out excluded teams; with fewer than two
                // ranked teams the answer is false.
                Team[] sorted = Instance.Sorted;
                if (sorted.Length < 2) { return false; }
                if (sorted[sorted.Length - 1].Score == sorted[sorted.Length - 2].Score)
                {
                    return true;
                }
                return false;
            }
        }

        public Team this[int nTeam]
        {
            get {
                // Indices at or beyond capacity raise ArgumentException; a negative index reaches
                // the array and raises its own out-of-range exception. The returned slot may be
                // null after construction.
                if (nTeam >= this.MaxTeams) { throw new ArgumentException(); }
                return _teams[nTeam]; 
            }
        }

        public bool AllDisabled
        {
            get
            {
                // True when no team is both included and enabled, and also when the roster is
                // empty.
                foreach (Team team in _teams)
                {
                    if (!team.Excluded && !team.Disabled) { return false; }
                }
                return true;
            }
        }

        public void ResetExcluded()
        {
            foreach (Team team in _teams)
            {
                // Also clears the end-of-round mark, so SortedIncludingEndOfRoundLosers stops
                // listing teams dropped by DisablePercentageOfPlayers.
                team.Excluded = false;
                team.ExcludedByEndOfRound = false;
            }
        }

        public void ResetDisabled()
        {
            foreach (Team team in _teams)
            {
                // Makes Disabled mirror Excluded: excluded teams stay locked out of voting, and
                // every other team is enabled again.
                if (team.Excluded)
                {
                    team.Disabled = true;
                }
                else
                {
                    team.Disabled = false;
                }
            }
        }

        public string[] DemographicGroups
        {
            get
            {
                // Distinct group names of included teams, in order of first appearance in the
                // roster; a group whose members are all excluded does not appear, and neither do
                // empty group names.
                List<string> groups = new List<string>();
                foreach (Team team in _teams)
                {
                    if (!team.Excluded && team.DemographicGroup != String.Empty)
                    {
                        if (!groups.Contains(team.DemographicGroup))
                        {
                            groups.Add(team.DemographicGroup);
                        }
                    }
                }
                return groups.ToArray();
            }
        }

        public string[] AllDemographicGroups
        {
            get
            {
                // Same as DemographicGroups, except that groups whose members are all excluded are
                // listed too.
                List<string> groups = new List<string>();
                foreach (Team team in _teams)
                {
                    if (team.DemographicGroup != String.Empty)
                    {
                        if (!groups.Contains(team.DemographicGroup))
                        {
                            groups.Add(team.DemographicGroup);
                        }
                    }
                }
                return groups.ToArray();
            }
        }

        public bool HasDemographics
        {
            get
            {
                foreach (Team team in _teams)
                {
                    // True as soon as any team, excluded or not, carries a non-empty group name.
                    if (!String.IsNullOrEmpty(team.DemographicGroup))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Score of a demographic group as a whole
        /// </summary>
        public int DemographicGroupScore(string group)
        {
            // Sums Score over the group's included members and counts them for the average below.
            int score = 0;
            int memberCount = 0;
            foreach (Team team in _teams)
            {
                if (!team.Excluded && team.DemographicGroup == group)
                {
                    score += team.Score;
                    memberCount++;
                }
            }
            // In the average mode the sum becomes a rounded mean: members scoring 10, 20 and 25
            // sum to 55, and 55 / 3 = 18.33 rounds to 18. Other modes return the plain sum, and a
            // group with no included member returns 0 either way because memberCount guards the
            // division.
            if (Settings.Settings.GroupedKeypadsVotingMode == 
                Settings.Settings.GroupedKeypadsVotingModeType.ModeAverageAllVotes && memberCount > 0)
            {
                score = (int)Math.Round((float)score / (float)memberCount);
            }
            return score;
        }

        // Added Scoring based on Time
        public float DemographicGroupTime(string group)
        {
            // Same aggregation as DemographicGroupScore, applied to TimeUsed instead of Score.
            float score = 0;
            int memberCount = 0;
            foreach (Team team in _teams)
            {
                if (!team.Excluded && team.DemographicGroup == group)
                {
                    score += team.TimeUsed;
                    memberCount++;
                }
            }
            if (Settings.Settings.GroupedKeypadsVotingMode == Settings.Settings.GroupedKeypadsVotingModeType.ModeAverageAllVotes && memberCount > 0)
            {
                // The mean is rounded to a whole number before being stored back in the float, so
                // an average of 1500.4 becomes 1500.
                score = (int)Math.Round((float)score / (float)memberCount);
            }
            return score;
        }

        public string DemographicGroupScoreAsString(string group)
        {
            // Pads negatives to at least two digits and other values to at least three: -5 gives
            // "-05", 7 gives "007", and 1234 stays "1234".
            int score = DemographicGroupScore(group);
            if (score < 0) { return score.ToString("00"); }
            return score.ToString("000");
        }

        public Dictionary<string,int> DemographicGroupScores
        {
            get 
            {
                // One entry per group in DemographicGroups, so groups whose members are all
                // excluded are left out.
                Dictionary<string, int> scores = new Dictionary<string, int>();
                foreach (string group in this.DemographicGroups)
                {
                    scores[group] = DemographicGroupScore(group);
                }
                return scores;
            }
        }

        public Dictionary<string, Dictionary<string, int>> DemographicVotes(List<Team> droppedTeams)
        {
            // The letters A to G plus "-" for no vote; every group starts with all eight keys at
            // zero, so callers can index any of them without a lookup check.
            string[] possibleVotes = { "A", "B", "C", "D", "E", "F", "G", "-" };
            Dictionary<string, Dictionary<string, int>> votes = new Dictionary<string, Dictionary<string, int>>();
            foreach (string group in this.DemographicGroups)
            {
                Dictionary<string, int> groupVotes = new Dictionary<string, int>();
                foreach (string vote in possibleVotes)
                {
                    groupVotes.Add(vote, 0);
                }
                votes.Add(group, groupVotes);
            }
            string groupName;
            {
                Dictionary<string, string> lastAnswersByGroup = new Dictionary<string, string>();
                // In the grouped commit mode this records, per group, the vote of the last member
                // in roster order that voted; below, only whether a group is present in it is
                // used.
                if (Settings.Settings.GroupedKeypadsVotingMode == Settings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted)
                {
                    // Create list of group-based votes
                    foreach (Team team in _teams)
                    {
                        // Only map teams that voted and are in a group
                        if (team.LastVote.Length > 0 && team.InDemographicGroup)
                        {
                            lastAnswersByGroup[team.DemographicGroup] = team.LastVote;
                        }
                    }
                }

                // Populate list
                foreach (Team team in _teams)
                {
                    // An excluded team is skipped unless it is in droppedTeams, so teams dropped
                    // on the current question still count; when droppedTeams is null, excluded
                    // teams are not skipped here at all.
                    if (team.Excluded && droppedTeams != null && !droppedTeams.Contains(team)) { continue; }
                    groupName = team.DemographicGroup;
                    // Teams without a group, or whose group is not among the visible
                    // DemographicGroups, contribute nothing.
                    if (groupName == String.Empty || !votes.ContainsKey(groupName)) { continue; }
                    // Upper-casing lets lowercase answers match the letter keys.
                    string lastVote = team.LastVote.ToUpper();

                    // No Vote for this team
                    if (!team.HasVote)
                    {
                        // In the grouped commit mode a group in which nobody voted gets "-" set to
                        // 1, once, and silent members of a group where someone voted add nothing;
                        // in other modes each silent member adds one, so a group of three silent
                        // members shows 1 in the first case and 3 in the second.
                        if (Settings.Settings.GroupedKeypadsVotingMode ==
                            Settings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted)
                        {
                            // only put in 1 vote for a group with no vote
                            if (!lastAnswersByGroup.ContainsKey(team.DemographicGroup))
                            {
                                votes[groupName]["-"] = 1;
                            }
                        }
                        else
                        {
                            // increment non-voting keypad count
                            votes[groupName]["-"]++;
                        }
                    }
                    // got a vote for this team
                    else if (votes[groupName].ContainsKey(lastVote))
                    {
                        // Each voting keypad adds one to its letter, even in grouped mode; answers
                        // outside A to G are ignored.
                        votes[groupName][lastVote]++; // single keypad, not group based
                    }
                }
            }
            return votes;
        }

        public void DisableDemographicGroup(string group)
        {
            // Marks every member of the group disabled, whether or not it is excluded, and leaves
            // Excluded unchanged.
            foreach (Team team in _teams)
            {
                if (team.DemographicGroup == group)
                {
                    team.Disabled = true;
                }
            }
        }

        internal void ExcludeDemographicGroup(string group)
        {
            foreach (Team team in _teams)
            {
                // Changes only Excluded; Disabled keeps its value until ResetDisabled brings it
                // into line.
                if (team.DemographicGroup == group)
                {
                    team.Excluded = true;
                }
            }
        }

        internal void IncludeDemographicGroup(string group)
        {
            foreach (Team team in _teams)
            {
                // Clears Excluded for every member of the group, the reverse of
                // ExcludeDemographicGroup; Disabled is left unchanged here as well.
                if (team.DemographicGroup == group)
                {
                    team.Excluded = false;
                }
            }
        }

        public void ResetScore()
        {
            foreach (Team team in _teams)
            {
                // Clears scores only; votes, wagers and flags are kept.
                team.Score = 0;
            }
        }

        public void Reset(int nQuestion, Slide slide) 
        {
            // Wager handling applies only to a wager slide; a null slide is treated as an ordinary
            // question.
            bool isWager = slide != null && slide.Type == Slide.SlideType.Wager;
            int percentage = 0;
            foreach (Team team in _teams)
            {
                // For a team that voted on a wager slide, the percentage comes from the picture or
                // answer matching its LastVote, and stays 0 when none matches.
                if (isWager && team.HasVote)
                {
                    // Reset for each team so a previous team's value never carries over.
                    percentage = 0;
                    if (slide.IsPictureQuestion)
                    {
                        Picture pic = slide.PictureFromAnswer(team.LastVote);
                        if (pic != null)
                        {
                            percentage = pic.WagerPercentage;
                        }
                    }
                    else
                    {
                        Answer ans = slide.AnswerFromAnswer(team.LastVote);
                        if (ans != null)
                        {
                            percentage = ans.WagerPercentage;
                        }
                    }
                    team.WagerPercentage = percentage;
                    // Whether the wager counts as a percentage is copied from the slide, the same
                    // for every voting team.
                    team.WagerIsPercentage = slide.WagerType == Slide.WagerTypeEnum.Percentage;
                }
                else
                {
                    // -1 marks that the team has no wager on this question.
                    team.WagerPercentage = -1;
                }
                // The save runs while LastVote and the vote fields still hold this question's
                // values; the lines after it wipe them for the next question, so this order must
                // be kept.
                team.SaveVote(nQuestion); 
                team.LastVote = String.Empty; 
                team.PointsAtVote = -1; 
                team.TimeAtVote = 0; 
                team.ReceivedPoints = 0; }
        }

        public void ExcludeAll()
        {
            // Sets only Excluded; call ResetDisabled afterwards if Disabled should follow.
            foreach (Team team in _teams) { team.Excluded = true; }
        }

        public void DisableAll()
        {
            foreach (Team team in _teams) { team.Disabled = true; }
        }

        public Team[] DemographicAsTeams
        {
            get
            {
                // Builds one new Team per visible group, named after the group and scored with
                // DemographicGroupScore, so group rankings can reuse the Team-based sorting and
                // display.
                Team[] group = new Team[this.DemographicGroups.Length];
                int i = 0;
                foreach (string demographicGroup in this.DemographicGroups)
                {
                    Team team = new Team(demographicGroup);
                    team.Score = this.DemographicGroupScore(demographicGroup);
                    // The avatar is looked up as the group name plus ".jpg" in the avatar folder;
                    // a missing file leaves the bitmap unset, and a load failure here propagates
                    // to the caller.
                    string avatarFile = Settings.Settings.AvatarDir + "\\" + demographicGroup + ".jpg";
                    if (System.IO.File.Exists(avatarFile))
                    {
                        team.Avatar = (Bitmap)Image.FromFile(avatarFile);
                    }
                    group[i++] = team;
                }
                // Ordered with ScoreComparer, the same comparer the team rankings use.
                Array.Sort(group, new ScoreComparer());
                return group;
            }
        }

        public Team[] SortedIncludingEndOfRoundLosers
        {
            get
            {
                List<Team> enabledTeams = new List<Team>();
                foreach (Team team in _teams)
                {
                    // Included teams plus those excluded by DisablePercentageOfPlayers, which
                    // still carry ExcludedByEndOfRound until ResetExcluded clears it.
                    if (!team.Excluded || team.ExcludedByEndOfRound)
                    {
                        enabledTeams.Add(team);
                    }
                }
                Team[] sorted = enabledTeams.ToArray();
                Array.Sort(sorted, new ScoreComparer());
                return sorted;
            }
        }

        public Team[] Sorted
        {
            get
            {
                List<Team> enabledTeams = new List<Team>();
                foreach (Team team in _teams)
                {
                    // Included teams only. HasMultipleLosers, DisablePercentageOfPlayers,
                    // AsDataTable and SimpleLogScores all use this ranking.
                    if (!team.Excluded) { enabledTeams.Add(team); }
                }
                Team[] sorted = enabledTeams.ToArray();
                Array.Sort(sorted, new ScoreComparer());
                return sorted;
            }
        }

        public Team[] SortedIncludingExcluded
        {
            get
            {
                List<Team> enabledTeams = new List<Team>();
                foreach (Team team in _teams)
                {
                    // Every team in the roster, excluded or not.
                    enabledTeams.Add(team);
                }
                Team[] sorted = enabledTeams.ToArray();
                Array.Sort(sorted, new ScoreComparer());
                return sorted;
            }
        }

        public Team TeamFromHandset(int nHandset)
        {
            foreach (Team team in _teams)
            {
                // Returns the first team with this handset, in roster order.
                if (team.Handset == nHandset) { return team; }
            }
            // this should not happen as the TeamTracker should hold all 'teams' online, so none was removed....
            return null;
            
        }

        public Team TeamFromId(Guid id)
        {
            foreach (Team team in _teams)
            {
                // Unlike the handset lookup, an unknown id throws instead of returning null.
                if (team.Id == id) { return team; }
            }
            throw new ArgumentException();
        }

        public int TeamIndexFromHandset(int nHandset)
        {
            int counter = 0;
            foreach (Team team in _teams)
            {
                // Position in the roster array, usable with the indexer; -1 when no team has this
                // handset.
                if (team.Handset == nHandset) { return counter; }
                counter++;
            }
            return -1;
        }

        /// <summary>
        /// percent is the percentage of the lowest scoring players that are taken out and are not allowed to answer anymore.
        /// The remaining players play the last questions of the game.
        /// </summary>
        /// <param name="percent">The percentage.</param>
        /// <param name="currentRound">Current round.</param>
        internal void DisablePercentageOfPlayers(int percent, int currentRound)
        {
            Team[] sorted = this.Sorted;
            // The product is truncated: 25 percent of 10 ranked teams gives 2.5, cut to 2.
            int nTeamsToRemove = (int)((((float)percent) / 100f) * sorted.Length);
            // Walks from the end of the ranking toward the front and stops before index 0, so the
            // first-ranked team is never reached. Each team reached is excluded, disabled and
            // stamped with the round, and can still be listed through
            // SortedIncludingEndOfRoundLosers.
            for (int i = sorted.Length - 1; i > 0; i--)
            {
                Team team = sorted[i];
                team.ExcludedByEndOfRound = true;
                team.ExcludedInRound = currentRound;
                team.Excluded = true;
                team.Disabled = true;
                nTeamsToRemove--;
                // With 2 teams to remove out of 10, the entries at positions 9 and 8 are removed,
                // and then the method returns.
                if (nTeamsToRemove <= 0) { return; }
            }
        }

        public bool VotesComplete
        {
            get
            {
                foreach (Team team in _teams)
                {
                    // Complete once every included, enabled team has a vote; excluded or disabled
                    // teams are not waited for, and an empty roster counts as complete.
                    if (!team.Excluded && !team.Disabled && !team.HasVote) { return false; }
                }
                return true;
            }
        }


        /// <summary>
        /// The counts are added to the caller's values rather than reset, so callers pass zeros or
        /// accumulate across calls.
        /// </summary>
        public void GetVoteStats(string correctAnswer, ref int correct, ref int incorrect, ref int novote)
        {
            if (this.HasDemographics && Settings.Settings.GroupedKeypadsVotingMode ==
                Settings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted)
            {
                // In the grouped commit mode each visible group counts once: as no vote when no
                // included member voted, as correct when any included member gave the correct
                // answer, and otherwise as incorrect.
                foreach (string group in this.DemographicGroups)
                {
                    if (!this.GroupHasVote(group))
                    {
                        novote = novote + 1;
                    }
                    else if (GroupHasCorrectAnswer(group,correctAnswer))
                    {
                        correct = correct + 1;
                    }
                    else
                    {
                        incorrect = incorrect + 1;
                    }
                }
                return;
            }

            // Otherwise each included team counts once, compared by exact string match with
            // correctAnswer, so letter case matters here.
            foreach (Team team in _teams)
            {
                if (!team.Excluded)
                {
                    if (team.LastVote == String.Empty)
                    {
                        novote = novote + 1;
                    }
                    else if (team.LastVote == correctAnswer)
                    {
                        correct = correct + 1;
                    }
                    else
                    {
                        incorrect = incorrect + 1;
                    }
                }
            }
        }

        public void CommitVotes(String correctAnswer, int pointsToLooseNoAnswer)
        {
            // Grouped mode applies only when some team has a group and the setting selects the
            // commit mode.
            bool groupingVotingMode = this.HasDemographics && Settings.Settings.GroupedKeypadsVotingMode ==
                Settings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted;
            foreach (Team team in _teams)
            {
                if (!team.Excluded)
                {
                    // iMod records the signed change in score and ends up in ReceivedPoints.
                    int iMod = 0;
                    if (!team.HasVote)
                    {
                        // In grouped mode a team without its own vote keeps its score; in other
                        // modes it loses its wager amount, or pointsToLooseNoAnswer when it has no
                        // wager.
                        if (!groupingVotingMode)
                        {
                            if (team.HasWager)
                            {
                                int loss = team.CalculateWagerScore();
                                team.Score -= loss;
                                iMod = -loss;
                            }
                            else
                            {
                                team.Score -= pointsToLooseNoAnswer;
                                iMod = -pointsToLooseNoAnswer;
                            }
                        }
                    }
                    else if (team.LastVote == correctAnswer)
                    {
                        // Correct answer: a wager team gains CalculateWagerScore, others gain
                        // PointsAtVote; with PointsAtVote 10 a score of 40 becomes 50 and
                        // ReceivedPoints becomes 10.
                        if (team.HasWager)
                        {
                            int gain = team.CalculateWagerScore();
                            team.Score += gain;
                            iMod = gain;
                        }
                        else
                        {
                            team.Score += team.PointsAtVote;
                            iMod = team.PointsAtVote;
                        }
                    }
                    else
                    {
                        // Wrong answer: a wager team loses its wager amount, and others lose
                        // PenaltyPointsAtVote.
                        if (team.HasWager)
                        {
                            int loss = team.CalculateWagerScore();
                            team.Score -= loss;
                            iMod = -loss;
                        }
                        else
                        {
                            team.Score -= team.PenaltyPointsAtVote;
                            iMod = -team.PenaltyPointsAtVote;
                        }
                    }
                    team.ReceivedPoints = iMod;
                }
            }
        }

        public List<Team> GetDroppedTeams(string correctAnswer)
        {
            // An empty list is returned when no included team has the exact correct answer, so a
            // question nobody got right drops nobody.
            List<Team> droppedTeams = new List<Team>();
            // short circuit for wrong answers
            bool foundCorrect = false;
            // This first check uses each team's own vote, not its group's vote.
            foreach (Team team in _teams)
            {
                if (!team.Excluded && team.LastVote == correctAnswer)
                {
                    foundCorrect = true;
                    break;
                }
            }
            if (!foundCorrect) {
                return droppedTeams;
            }

            // get the correct votes based on mode
            {
                // Maps each group name to the vote of the last member in roster order that voted.
                Dictionary<string, string> map = new Dictionary<string, string>();

                // if we are using groups
                if (Settings.Settings.GroupedKeypadsVotingMode ==
                    Settings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted)
                {
                    // Create list of group-based votes
                    foreach (Team team in _teams)
                    {
                        // Only map teams that voted and are in a group
                        if (team.LastVote.Length > 0 && team.InDemographicGroup)
                        {
                            map[team.DemographicGroup] = team.LastVote;
                        }
                    }
                }

                foreach (Team team in _teams)
                {
                    if (!team.Excluded)
                    {
                        // for group votes look up group answer, else lookup
                        // individual answer
                        string vote = team.LastVote;
                        // In grouped mode a grouped team is judged by its group's vote, so a
                        // silent member of a group that answered correctly is not dropped.
                        if (Settings.Settings.GroupedKeypadsVotingMode ==
                            Settings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted && 
                            team.InDemographicGroup)
                        {
                            // lookup group answer for this team
                            vote = map.ContainsKey(team.DemographicGroup) ? map[team.DemographicGroup] : String.Empty;
                        }
                        // Included teams with no vote or a wrong vote are collected: with "B"
                        // correct, teams voting B, C and nothing give a list holding the second
                        // and third.
                        if (vote == String.Empty) // no vote at all
                        {
                            droppedTeams.Add(team);
                        }
                        else if (vote != correctAnswer) // wrong vote
                        {
                            droppedTeams.Add(team);
                        }
                    }
                }
                return droppedTeams;
            }
        }

        /// <summary>
        /// Chooses the same teams as GetDroppedTeams, but sets Excluded on them directly instead of
        /// returning them; Disabled is left unchanged.
        /// </summary>
        public void HandleLastManStanding(string correctAnswer)
        {
            // see if there are any right answers, if not bail out
            bool foundCorrect = false;
            foreach (Team team in _teams)
            {
                if (!team.Excluded && team.LastVote == correctAnswer)
                {
                    foundCorrect = true;
                    break;
                }
            }
            // if no one has answered correctly, everyone remains
            if (!foundCorrect) { return; }

            // get the correct votes based on mode
            {
                // Maps each group name to the vote of the last member in roster order that voted,
                // as in GetDroppedTeams.
                Dictionary<string, string> map = new Dictionary<string, string>();

                // if we are using groups
                if (Settings.Settings.GroupedKeypadsVotingMode ==
                    Settings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted)
                {
                    // Create list of group-based votes
                    foreach (Team team in _teams)
                    {
                        // Only map teams that voted and are in a group
                        if (team.LastVote.Length > 0 && team.InDemographicGroup)
                        {
                            map[team.DemographicGroup] = team.LastVote;
                        }
                    }
                }

                foreach (Team team in _teams)
                {
                    if (!team.Excluded)
                    {
                        // for group votes look up group answer, else lookup
                        // individual answer
                        string vote = team.LastVote;
                        if (Settings.Settings.GroupedKeypadsVotingMode ==
                            Settings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted &&
                            team.InDemographicGroup)
                        {
                            // lookup group answer for this team
                            vote = map.ContainsKey(team.DemographicGroup) ? map[team.DemographicGroup] : String.Empty;
                        }
                        if (vote == String.Empty) // no vote at all
                        {
                            team.Excluded = true;
                        }
                        else if (vote != correctAnswer) // wrong vote
                        {
                            team.Excluded = true;
                        }
                    }
                }
            }
        }

        public void Clear()
        {
            // Replaces the roster with an empty array.
            MaxTeams = 0;
        }

        /// <summary>
        /// Adds a Team when, for example, the use of dynamic keypads is enabled and a user is successfully signed in.
        /// </summary>
        /// <param name="team">Team</param>
        /// <returns>Team</returns>
        public Team AddTeam(Team team)
        {
            // Passes dynamic as true, so the team keeps whatever group it already carries.
            return AddTeam(team, team.Handset, team.Name, true);
        }

        /// <summary>
        /// Adds a Team when, for example, the use of dynamic keypads is enabled and a user is successfully signed in.
        /// </summary>
        /// <param name="nKeypad">The virtual keypad id.</param>
        /// <param name="name">The name of the new Team.</param>
        /// <returns>Team added</returns>
        public Team AddTeam(int nKeypad, string name)
        {
            Team team = new Team(name);
            // A new team is added with dynamic false, so its group is looked up from the keypad
            // settings.
            return AddTeam(team, nKeypad, name, false);
        }

        private Team AddTeam(Team team, int nKeypad, string name, bool dynamic) {
            team.Handset = nKeypad;
            // The array grows by exactly one on every call, copying the existing teams so their
            // order is kept and the new team is last; no check is made for a team already using
            // this keypad.
            Team[] teams = new Team[_teams.Length + 1];
            if (_teams.Length > 0)
                _teams.CopyTo(teams, 0);  
            _teams = teams;
            _teams[_teams.Length - 1] = team;
            string gif = String.Empty;
            try {
                // A name that Path.Combine rejects leaves the path empty, and File.Exists on an
                // empty path is false, so the team just gets no avatar.
                gif = System.IO.Path.Combine(Settings.Settings.AvatarDir, name + ".gif");
            }
            catch { }
            string jpg = String.Empty;
            try {
                jpg = System.IO.Path.Combine(Settings.Settings.AvatarDir, name + ".jpg");
            }
            catch { }
            string avatarPath = "";
            if (System.IO.File.Exists(gif)) { avatarPath = gif; }
            // Checked after the gif, so the jpg wins when both files exist.
            if (System.IO.File.Exists(jpg)) { avatarPath = jpg; }
            if (avatarPath.Length > 0)
            {
                try
                {
                    // As in the constructor, an unreadable image leaves the team without a bitmap
                    // and is logged, but the file name is still recorded.
                    team.Avatar = (Bitmap)Image.FromFile(avatarPath);
                }
                catch (Exception ex)
                {
                    team.Avatar = null;
                    Brume.BrumeLog.error(this, String.Format("Cannot load avatar '{0}'", avatarPath));
                    Brume.BrumeLog.error(this, ex.ToString());
                }
                team.AvatarName = System.IO.Path.GetFileName(avatarPath);
            }

            // For static keypads the keypad number is located in the configured device id list,
            // and the group at the same position in Groups is used, so a keypad listed at position
            // 3 gets Groups[3]; keypads not listed, or beyond the end of Groups, keep no group.
            if(!dynamic) { 
                // static team, determine group
                System.Collections.Specialized.StringCollection KeypadIDs = Settings.Settings.GetDeviceIds(Settings.Settings.KeypadString);
                int keypadIndex = KeypadIDs.IndexOf(nKeypad.ToString());
                if (keypadIndex >= 0 && keypadIndex < Settings.Settings.Groups.Count) {
                    team.DemographicGroup = Settings.Settings.Groups[keypadIndex];
                }
            }

            return team;
        }


        public Dictionary<string, int> GetStatistics(List<Team> droppedTeams)
        {
            Dictionary<string, int> stats = new Dictionary<string, int>();
            // Same eight keys as DemographicVotes, so every letter and "-" exist even when nobody
            // voted.
            stats["A"] = 0;
            stats["B"] = 0;
            stats["C"] = 0;
            stats["D"] = 0;
            stats["E"] = 0;
            stats["F"] = 0;
            stats["G"] = 0;
            stats["-"] = 0;
            string vote;
            if (this.HasDemographics && Settings.Settings.GroupedKeypadsVotingMode ==
                Settings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted)
            {
                // only check the last vote of a team because that will be the group answer
                foreach (string group in this.DemographicGroups)
                {
                    // In grouped mode each visible group counts once, using the first included
                    // member that voted; a group with no voter counts as "-".
                    vote = FindGroupLastVote(group);
                    if (String.IsNullOrEmpty(vote))
                    {
                        stats["-"]++;
                    }
                    else if (stats.ContainsKey(vote.ToUpper()))
                    {
                        stats[vote.ToUpper()]++;
                    }
                }
            }
            else {
                foreach (Team team in _teams)
                {
                    // With a dropped list, excluded teams count only if they are in it; without
                    // one, every excluded team is skipped.
                    if (droppedTeams != null)
                    {
                        if (!team.Excluded || droppedTeams.Contains(team))
                        {
                            // counts
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (team.Excluded)
                    {
                        continue;
                    }

                    // Votes outside A to G are ignored after upper-casing.
                    if (team.LastVote == String.Empty)
                    {
                        stats["-"]++;
                    }
                    else if (stats.ContainsKey(team.LastVote.ToUpper()))
                    {
                        stats[team.LastVote.ToUpper()]++;
                    }
                }
            }
            return stats;
        }

        public DataTable AsDataTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Team", typeof(Int32));
            dt.Columns.Add("Name", typeof(String));
            dt.Columns.Add("Score", typeof(Single));
            dt.Columns.Add("Time", typeof(Int32));

            // The table is attached to a new DataSet; only the table is returned.
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(dt);

            Team[] sorted = this.Sorted;
            int nTeamCounter = 0;
            foreach (Team team in sorted)
            {
                DataRow dr = dt.NewRow();
                // Team holds the zero-based rank in the Sorted order, not the handset number.
                dr["Team"] = nTeamCounter;
                dr["Name"] = team.Name;
                dr["Score"] = team.Score;
                dr["Time"] = team.TimeUsed;
                dt.Rows.Add(dr);
                nTeamCounter++;
            }
            return dt;
        }

        public DataTable AsExtendedDataTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(String));
            dt.Columns.Add("Name", typeof(String));
            dt.Columns.Add("Group", typeof(String));
            dt.Columns.Add("Keypad", typeof(Int32));
            dt.Columns.Add("Score", typeof(Single));
            dt.Columns.Add("Last Answer", typeof(String));
            dt.Columns.Add("Time", typeof(Int32));
            dt.Columns.Add("Enabled", typeof(String));

            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(dt);

            // All teams, excluded ones too, so each row states its status in the Enabled column.
            Team[] sorted = this.SortedIncludingExcluded;
            foreach (Team team in sorted)
            {
                DataRow dr = dt.NewRow();
                dr["ID"] = team.Id.ToString();
                dr["Name"] = team.Name;
                dr["Group"] = team.DemographicGroup;
                dr["Keypad"] = team.Handset;
                dr["Score"] = team.Score;
                dr["Last Answer"] = team.LastVote;
                dr["Time"] = team.TimeUsed;
                // Enabled shows the localized Yes or No resource and follows Excluded, not
                // Disabled.
                dr["Enabled"] = team.Excluded ? torsaNix.Properties.Resources.No : torsaNix.Properties.Resources.Yes;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public System.Data.DataTable GetScoreData(IQLib.SlideStore store)
        {
            // Layout: column 0 is Question, column 1 Correct Answer, then an answer column and a
            // score column per team in roster order, then seven total columns for A to G.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("Question", typeof(string));
            dt.Columns.Add("Correct Answer", typeof(string));

            // Create columns for Answer and Score for each Team
            string columnName;
            foreach (Team team in this._teams)
            {
                columnName = team.Name;
                // Duplicate team names get leading underscores until unique, so a second "Red"
                // becomes "_Red" and a third "__Red", and each team keeps its own pair of columns.
                while (dt.Columns.Contains(columnName))
                {
                    columnName = "_" + columnName;
                }
                dt.Columns.Add(columnName, typeof(string));
                dt.Columns.Add(columnName + " Score", typeof(string));
            }
            dt.Columns.Add("Total Answer A", typeof(int));
            dt.Columns.Add("Total Answer B", typeof(int));
            dt.Columns.Add("Total Answer C", typeof(int));
            dt.Columns.Add("Total Answer D", typeof(int));
            dt.Columns.Add("Total Answer E", typeof(int));
            dt.Columns.Add("Total Answer F", typeof(int));
            dt.Columns.Add("Total Answer G", typeof(int));

            // Create a row for each Question
            for (int ix = 0; ix < store.Count; ix++)
            {
                IQLib.Question question = store[ix] as IQLib.Question;
                // Non-question slides and open questions get no row; ix still indexes the store,
                // so VoteAtQuestion(ix) is keyed by the slide position.
                if (question == null || question.IsOpen)
                {
                    continue;
                }
                var row = dt.NewRow();
                row["Question"] = question.Question.Text.Replace("\"", "'").Replace("\r\n", " ");
                string correctAnswerText = string.Empty;
                // Maps the letter to answer index 0 to 6; any other value leaves the answer text
                // empty.
                switch (question.CorrectAnswer)
                {
                    case "A": correctAnswerText = question.Answer(0).Text; break;
                    case "B": correctAnswerText = question.Answer(1).Text; break;
                    case "C": correctAnswerText = question.Answer(2).Text; break;
                    case "D": correctAnswerText = question.Answer(3).Text; break;
                    case "E": correctAnswerText = question.Answer(4).Text; break;
                    case "F": correctAnswerText = question.Answer(5).Text; break;
                    case "G": correctAnswerText = question.Answer(6).Text; break;
                }
                row["Correct Answer"] = question.CorrectAnswer + " (" + correctAnswerText + ")";
                var votes = new Dictionary<string, int>();
                votes["A"] = 0;
                votes["B"] = 0;
                votes["C"] = 0;
                votes["D"] = 0;
                votes["E"] = 0;
                votes["F"] = 0;
                votes["G"] = 0;
                votes["-"] = 0;
                // Index 2 is the first team's answer column; each team advances it by two, so
                // after the loop it points at Total Answer A.
                int columnIndex = 2;
                foreach (Team team in this._teams)
                {
                    // Create Answer and Score cell for each Score
                    AnswerData vote = team.VoteAtQuestion(ix);
                    var answerValue = String.Empty;
                    // The upper-cased answer counts toward that letter's total for this question;
                    // an empty answer adds to no total.
                    if (!String.IsNullOrEmpty(vote.Answer)) {
                        answerValue = vote.Answer.ToUpper();
                        if (votes.ContainsKey(answerValue)) { votes[answerValue]++; } // vote counts for question statistics
                    }
                    var scoreValue = String.Empty;
                    // Int32.MaxValue marks that no score was stored, shown as an empty cell.
                    if (vote.Score != Int32.MaxValue)
                    {
                        scoreValue = vote.Score.ToString();
                    }
                    // The correct answer is marked by appending " *" after it has been counted, so
                    // the totals use the plain letter.
                    if (answerValue == question.CorrectAnswer)
                    {
                        answerValue += " *";
                    }
                    row[columnIndex] = answerValue;
                    columnIndex++;
                    row[columnIndex] = scoreValue;
                    columnIndex++;
                }
                // The seven totals fill the columns after the last team pair, in A to G order,
                // matching the order they were added.
                row[columnIndex++] = votes["A"];
                row[columnIndex++] = votes["B"];
                row[columnIndex++] = votes["C"];
                row[columnIndex++] = votes["D"];
                row[columnIndex++] = votes["E"];
                row[columnIndex++] = votes["F"];
                row[columnIndex++] = votes["G"];
                dt.Rows.Add(row);
            }
            {
                // Create a row showing the cumulative scores
                var row = dt.NewRow();
                row["Question"] = "Scores";
                // Column 3 is the first team's score column, and stepping by 2 stays on score
                // columns because each team owns two adjacent columns.
                int iCol = 3;
                foreach (Team team in this._teams)
                {
                    row[iCol] = team.Score.ToString();
                    iCol += 2;
                }
                dt.Rows.Add(row);
            }
            {
                if (this.HasDemographics)
                {
                    // Create a field that shows the team's group
                    {
                        var row = dt.NewRow();
                        row["Question"] = "Groups";
                        // Uses the same score columns as the Scores row, holding each team's group
                        // name instead.
                        int iCol = 3;
                        foreach (Team team in this._teams)
                        {
                            row[iCol] = team.DemographicGroup;
                            iCol += 2;
                        }
                        dt.Rows.Add(row);
                    }
                    // Create a row showing the group scores
                    var demographicGroupScores = this.DemographicGroupScores;
                    foreach (var scoreDetail in demographicGroupScores)
                    {
                        // Create the two columns
                        var row = dt.NewRow();
                        // Each group row puts the group name in the Question column and the group
                        // score in the Correct Answer column.
                        row[0] = scoreDetail.Key;
                        row[1] = scoreDetail.Value.ToString();
                        dt.Rows.Add(row);
                    }
                }

                return dt;
            }
        }

        public void SimpleLogScores()
        {
            try
            {
                // Uses the shared instance's ranking, numbered from 1; any failure is logged
                // instead of thrown.
                Team[] sorted = TeamTracker.Instance.Sorted;
                int counter = 1;
                foreach (Team team in sorted)
                {
                    Brume.BrumeLog.log(String.Format(" SCORE  - #{0}: '{1}', Score: {2}, Time: {3} Ms", counter, team.Name, team.Score, team.TimeUsed));
                    counter++;
                }
            }
            catch (Exception ex)
            {
                Brume.BrumeLog.error(this, ex.ToString());
            }
        }

        internal bool GroupHasVote(string demographicGroup)
        {
            foreach (Team team in _teams)
            {
                // A group has a vote when any included member has a non-empty LastVote.
                if (!team.Excluded && team.DemographicGroup == demographicGroup && !String.IsNullOrEmpty(team.LastVote))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool GroupIsExcluded(string demographicGroup)
        {
            foreach (Team team in _teams)
            {
                // True when no member of the group is included, and also for a group name no team
                // carries.
                if (team.DemographicGroup == demographicGroup && !team.Excluded)
                {
                    return false;
                }
            }
            return true;
        }

        bool GroupHasCorrectAnswer(string demographicGroup, string correctAnswer)
        {
            foreach (Team team in _teams)
            {
                // True when any included member's vote matches exactly, case included.
                if (!team.Excluded && team.DemographicGroup == demographicGroup && team.LastVote == correctAnswer)
                {
                    return true;
                }
            }
            return false;
        }

        internal long FindGroupWager(string demographicGroup)
        {
            foreach (Team team in _teams)
            {
                // Returns the first included member's non-negative local wager, in roster order;
                // -1 means no member has one.
                if (!team.Excluded && team.DemographicGroup == demographicGroup && team.LocalWagerPercentage >= 0)
                {
                    return team.LocalWagerPercentage;
                }
            }
            return -1;
        }

        internal string FindGroupLastVote(string demographicGroup)
        {
            foreach (Team team in _teams)
            {
                // Returns the first included member's non-empty vote in roster order, whereas the
                // maps in GetDroppedTeams and HandleLastManStanding keep the last; an empty string
                // means nobody voted.
                if (!team.Excluded && team.DemographicGroup == demographicGroup && !String.IsNullOrEmpty(team.LastVote))
                {
                    return team.LastVote;
                }
            }
            return String.Empty;
        }

        internal Team FindByName(string name)
        {
            foreach (Team team in this._teams)
            {
                // Case-insensitive invariant comparison; the first match in roster order wins, and
                // null means none.
                if (team.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return team;
                }
            }
            return null;
        }

        internal Team FindByKeypad(int keypad)
        {
            foreach (Team team in this._teams)
            {
                // Same search as TeamFromHandset.
                if (team.Handset == keypad)
                {
                    return team;
                }
            }
            return null;
        }

        internal void DeleteTeam(Guid teamId)
        {
            List<Team> teams = _teams.ToList();
            // Removes every team with this id; the array is replaced only when at least one was
            // removed.
            int count = teams.RemoveAll(delegate(Team team)
            {
                return team.Id == teamId;
            });
            if (count > 0)
            {
                _teams = teams.ToArray();
            }
        }
    }
}
