using UnityEngine;


namespace Prime31
{
	// Contains details about a Play Game Services leaderboard that is useful to cache the metadata of.
	public class GPGLeaderboardMetadata
	{
		// Returns the title of this leaderboard.
		public string title;
		
		// Returns the order of this leaderboard compared to other leaderboards.
		public double order;
		
		// Returns the id of this leaderboard.
		public string leaderboardId;
		
		// Returns the URI for the icon of this leaderboard.
		public string iconUrl;
	}
}
