/*
 * Orders teams for ranking. Non-excluded teams come before excluded ones. After that, higher score
 * comes first, then lower time used, then keypad order, then name order.
 */
using System;
using System.Collections.Generic;

using torsaNix.Helpers;

namespace torsaNix.Helpers
{
	public class ScoreComparer : IComparer<Team>
	{
		#region IComparer<Team> Members

		int IComparer<Team>.Compare(Team x, Team y)
		{
			if (x.Excluded && !y.Excluded)
			{
				return 1;
			}
			if (!x.Excluded && y.Excluded)
			{
				return -1;
			}
			if (x.Score < y.Score)
			{
				return 1;
			}
			if (x.Score > y.Score)
			{
				return -1;
			}
			if (x.Score == y.Score)
			{
				if (x.TimeUsed < y.TimeUsed)
				{
					return -1;
				}
				else if (x.TimeUsed > y.TimeUsed)
				{
					return 1;
				}
				else if (x.Handset >= 0 && y.Handset >= 0)
				{
					return x.Handset.CompareTo(y.Handset);
				}
				else
				{
					return String.Compare(y.Name, x.Name);
				}
			}
			return -1;
		}
		#endregion
	}
}
