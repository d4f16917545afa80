using UnityEngine;


namespace Prime31
{
	// Represents a Play Games Event.
	public class GPGEvent
	{
		// Returns the current count of this event.
		public long count;
		
		// Returns the description of this event.
		public string eventDescription;
		
		// Returns the id of this event.
		public string eventId;
		
		// Returns the URI for the image of this event.
		public string imageUrl;
		
		// Returns the name of this event.
		public string name;
		
		// Returns whether this event is visible.
		public bool visible;
	}
}
