using UnityEngine;


namespace Prime31
{
	// Contains details about a Play Game Services achievement that is useful to cache.
	public class GPGAchievementMetadata
	{
		// A string containing the localized formatted number of steps.
		public string formattedCompletedSteps;
		
		// Returns the ID for this achievement.
		public string achievementId;
		
		// Returns the description of this achievement.
		public string achievementDescription;
		
		// Returns the total steps for incremental achievements.
		public int numberOfSteps;
		
		// Returns the type of the achievement.
		public int type;
		
		// Returns the last updated timestamp.
		public double lastUpdatedTimestamp;
		
		// A string containing the localized formatted total number of steps.
		public string formattedNumberOfSteps;
		
		// Returns the state of this achievement.
		public int state;
		
		// Returns the progress of this achievement.
		public double progress;
		
		// Returns the url for the revealed achievement image.
		public string revealedIconUrl;
		
		// Returns the url for the unlocked achievement image.
		public string unlockedIconUrl;
		
		// Returns the name of this achievement.
		public string name;
		
		// Returns the number of steps completed for an incremental achievement.
		public int completedSteps;
		
		// Returns the XP value for achieving or updating an achievement.
		public long xpValue;
	}
}
