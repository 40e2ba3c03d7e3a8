/*
 * Tracks one achievement's settings and progress. Setting CurrentStepCount recomputes completion,
 * moves the status from Hidden to Locked to Unlocked and broadcasts matching messages, while
 * SetValues restores saved state without broadcasting anything.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{ 
	public enum Group
	{ 
		Mission = 100,
		Mastery = 200, 
		Game = 300
	} 

	public string name;
	public bool isFree;
	public int order;
	public string description;
	public string spriteName;
	public int points;
	public int steps;
	public bool startHidden;
	public string googleGameServiceID;
	public string gameCenterID;
	public Group group;
	
	public enum Status
	{ 
		Hidden, 
		Locked, 
		Unlocked
	} 
	private Status _currentStatus = Status.Hidden; 
	public Status CurrentStatus { get { return _currentStatus; } }
	
	private System.DateTime _lastModifiedDate; 
	public System.DateTime LastModifiedDate { get { return _lastModifiedDate; } }
	
	public Achievement()
	{ 
	} 
	
	private int _currentStepCount = 0; 
	public int CurrentStepCount
	{ 
		get { return _currentStepCount; }
		set
		{ 
			// Only a positive change on a multi-step achievement is announced as an increment.
			int delta = value - CurrentStepCount; 
			_currentStepCount = value;
			
			if ( steps > 1 && delta > 0 )
			{ 
				Messenger<Achievement, int>.Broadcast( "Achievement Incremented", this, delta );
			} 
			
			// Have we reached the unlocked or reveal threshold?
			float completion = GetCompletionPercent();
			// At 0% nothing changes, partial progress reveals only a Hidden achievement, and 100%
			// unlocks and broadcasts again on every such set.
			if( completion > 0.0f && completion < 100.0f )
			{ 
				if( CurrentStatus == Achievement.Status.Hidden )
				{ 
					_currentStatus = Achievement.Status.Locked;
					Messenger<Achievement>.Broadcast( "Achievement Revealed", this );
				} 
				
			} 
			else if ( completion >= 100.0f )
			{ 
				_currentStatus = Status.Unlocked;
				Messenger<Achievement>.Broadcast( "Achievement Unlocked", this );
			} 
			
			_lastModifiedDate = System.DateTime.Today;
		} 
	} 
	
	public void SetValues( Status status, int stepCount, System.DateTime lastChangeDate )
	{ 
		_currentStatus = status;
		_currentStepCount = stepCount;
		_lastModifiedDate = lastChangeDate;
	} 
	
	public float GetCompletionPercent()
	{ 
		// Integer division truncates before the float store: 2 of 3 steps gives 66.
		float percent = 100 * _currentStepCount / steps;
		
		if ( percent > 100 )
		{
			percent = 100;
		} 
		else if ( percent < 0 )
		{ 
			percent = 0;
		} 
		
		return percent;
	} 

	public int GetGroupedOrder() {
		// Adds the group offset to the order, so Mastery with order 5 gives 205.
		return this.order + (int)this.group;
	}
}
