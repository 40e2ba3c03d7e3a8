/*
 * Drives a mission timeline. The typed event lists set in the inspector are merged into one list
 * sorted by fireAt, and events before startAt are discarded. While running, elapsed time advances
 * each frame and due events fire from the front of the list. Checks are throttled: a coroutine
 * clears checkEvents, fires the due events in order, then waits timeStep seconds before allowing
 * the next check. Editing methods change the typed lists and rebuild the merged list, and the
 * object destroys itself once no events remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeKeeperController : MonoBehaviour {

	public float startAt;
	public List<TimedUIEvent> uiEventsList;
	public List<TimedCommEvent> commEventsList;
	public List<TimedSpawnEvent> spawnEventsList;
	public List<TimedPowerUpEvent> powerUpEventsList;
	public List<TimedMissionEndEvent> missionEndEventsList;
	public List<TimedMissionSpeedEvent> missionSpeedEventsList;
	public List<TimedScriptEvent> scriptEventsList;
	 
	/// <summary>
	/// Merged list sorted by fireAt and rebuilt by SetupEvents; firing and SetupStart remove
	/// entries from it but not from the typed lists.
	/// </summary>
	protected List<TimedEvent> timedEventList;
	protected float elapsedTime;
	/// <summary>
	/// Gate that lets only one CheckEvents coroutine start per timeStep; it stays false when there
	/// are no events.
	/// </summary>
	protected bool checkEvents;
	/// <summary>
	/// When set, Start skips StartTimer, so another component must call it.
	/// </summary>
	protected bool isTrigger; // Will fire another component to Start time
	protected bool isRunning = false;

	protected WaitForSeconds timeStepWaitingTime;

	public float timeStep = 1.0f;

	public bool IsRunning {
		get {
			return isRunning;
		}
	}

	// Unity
	protected void Start() {

		this.timeStepWaitingTime = new WaitForSeconds(timeStep);

		SetupEvents();

		// check if time list is not empty
		if(this.timedEventList != null && this.timedEventList.Count > 0) {
			// With an empty list checkEvents stays false, so no check coroutine ever starts.
			this.checkEvents = true;
		}

		// Must follow SetupEvents, since it trims the freshly merged list.
		SetupStart();

		if(!isTrigger) {
			StartTimer();
		}
	}
	
	protected void Update() {
		if(this.isRunning) {
			this.elapsedTime += Time.deltaTime;

			// Once every event has fired or been skipped, the whole game object is removed.
			if(this.timedEventList.Count == 0) {
				Destroy(this.gameObject);
			}

			if(this.checkEvents) {
				// Started at most once per cycle, because CheckEvents clears the flag immediately.
				StartCoroutine(CheckEvents());
			}
		}
	}

	/// <summary>
	/// Applies initial parameters for start
	/// </summary>
	public void SetupStart() {
		
		// Elapsed time jumps to startAt, and events strictly before it are marked fired and
		// dropped; with startAt 10, an event at 10 still fires.
		this.elapsedTime = this.startAt;
		
		List<TimedEvent> toRemove = new List<TimedEvent>();
		
		foreach (TimedEvent te in this.timedEventList) {
			
			if(te.fireAt < this.elapsedTime) {
				te.fired = true;
				
				toRemove.Add(te);
			}
			else {
				// Relies on the sort: the first event at or after startAt ends the scan.
				break;
			}
		}
		
		// Removal is deferred because a List cannot be modified while foreach enumerates it.
		foreach(TimedEvent te in toRemove) {
			this.timedEventList.Remove(te);
		}
	}

	/// <summary>
	/// Puts together and orders all TimedEvents from all Lists
	/// </summary>
	public void SetupEvents() {
		// The merged list is recreated from the typed lists on every call, so the typed lists are
		// the source of truth.
		this.timedEventList = new List<TimedEvent>();

		// add to list to be ordened
		this.timedEventList.AddRange(this.uiEventsList.ToArray());
		this.timedEventList.AddRange(this.commEventsList.ToArray());
		this.timedEventList.AddRange(this.spawnEventsList.ToArray());
		this.timedEventList.AddRange(this.powerUpEventsList.ToArray());
		this.timedEventList.AddRange(this.missionEndEventsList.ToArray());
		this.timedEventList.AddRange(this.missionSpeedEventsList.ToArray());
		// Sorted next by fireAt; List.Sort is not stable, so events sharing a time keep no
		// guaranteed relative order.
		this.timedEventList.AddRange(this.scriptEventsList.ToArray());
		
		// sort List
		this.timedEventList.Sort(CompareTimedEventOrder);
	}

	/// <summary>
	/// Removes a TimedEvent from the respectful List and resetups the Events
	/// </summary>
	/// <param name="timedEvent">Event to be removed</param>
	public void RemoveEvent(TimedEvent timedEvent) {
		// Tests each concrete type in turn and removes the event from the matching typed list; an
		// event of any other type is left alone, but the merged list is rebuilt anyway.
		if(timedEvent is TimedUIEvent) {
			this.uiEventsList.Remove(timedEvent as TimedUIEvent);
		} else if(timedEvent is TimedCommEvent) {
			this.commEventsList.Remove(timedEvent as TimedCommEvent);
		} else if(timedEvent is TimedPowerUpEvent) {
			this.powerUpEventsList.Remove(timedEvent as TimedPowerUpEvent);
		} else if(timedEvent is TimedSpawnEvent) {
			this.spawnEventsList.Remove(timedEvent as TimedSpawnEvent);
		} else if(timedEvent is TimedMissionEndEvent) {
			this.missionEndEventsList.Remove(timedEvent as TimedMissionEndEvent);
		} else if(timedEvent is TimedMissionSpeedEvent) {
			this.missionSpeedEventsList.Remove(timedEvent as TimedMissionSpeedEvent);
		} else if(timedEvent is TimedScriptEvent) {
			this.scriptEventsList.Remove(timedEvent as TimedScriptEvent);
		}
		
		SetupEvents();
	}

	/// <summary>
	/// Adds a new TimedEvent of some type and setups events again
	/// </summary>
	/// <param name="timedEventType">Type of Event (Enum)</param>
	public void AddEvent(TimmedEventType timedEventType) {

		switch(timedEventType) {
		case TimmedEventType.UI:
			TimedUIEvent te1 = new TimedUIEvent();
			te1.uiAction = new UIAction();
			te1.scriptCode = "UI";
			// A new event goes one second after the latest event, so 31 when the last fires at 30,
			// or 1 when the list is empty.
			te1.fireAt = GetLastEventFireAt() + 1;
			this.uiEventsList.Add(te1);
			break;
		case TimmedEventType.Communication:
			TimedCommEvent te2 = new TimedCommEvent();
			te2.commAction = new CommAction();
			te2.scriptCode = "DLG";
			te2.fireAt = GetLastEventFireAt() + 1;
			this.commEventsList.Add(te2);
			break;
		case TimmedEventType.PowerUp:
			TimedPowerUpEvent te3 = new TimedPowerUpEvent();
			te3.powerUpAction = new PowerUpAction();
			te3.scriptCode = "PWU";
			te3.fireAt = GetLastEventFireAt() + 1;
			this.powerUpEventsList.Add(te3);
			break;
		case TimmedEventType.Spawn:
			TimedSpawnEvent te4 = new TimedSpawnEvent();
			te4.spawnAction = new SpawnAction();
			te4.scriptCode = "WAV";
			te4.fireAt = GetLastEventFireAt() + 1;
			this.spawnEventsList.Add(te4);
			break;
		case TimmedEventType.MissionEnd:
			TimedMissionEndEvent te5 = new TimedMissionEndEvent();
			te5.missionEndAction = new MissionEndAction();
			te5.scriptCode = "END";
			te5.fireAt = GetLastEventFireAt() + 1;
			this.missionEndEventsList.Add(te5);
			break;
		case TimmedEventType.MissionSpeed:
			TimedMissionSpeedEvent te6 = new TimedMissionSpeedEvent();
			te6.missionSpeedAction = new MissionSpeedAction();
			te6.scriptCode = "SPD";
			te6.fireAt = GetLastEventFireAt() + 1;
			this.missionSpeedEventsList.Add(te6);
			break;
		case TimmedEventType.Script:
			TimedScriptEvent te7 = new TimedScriptEvent();
			te7.scriptAction = new ScriptAction();
			te7.scriptCode = "SCR";
			te7.fireAt = GetLastEventFireAt() + 1;
			this.scriptEventsList.Add(te7);
			break;
		}
		
		SetupEvents();
	}

	/// <summary>
	/// Duplicates a TimedEvent based on another TimedEvent received.
	/// Note: Valid ONLY for TimedSpawnEvent, for others not needed
	/// </summary>
	/// <param name="sourceTimedEvent">Event to be cloned</param>
	public void DuplicateEvent(TimedEvent sourceTimedEvent) {
		// Exact type test, so only TimedSpawnEvent is copied; the clone shares the source's node
		// controller and fires one second later.
		if(sourceTimedEvent.GetType() == typeof(TimedSpawnEvent)) {
			TimedSpawnEvent le4 = new TimedSpawnEvent();
			le4.spawnAction = (sourceTimedEvent as TimedSpawnEvent).spawnAction.Clone();
			le4.scriptCode = "WAV";
			le4.fireAt = sourceTimedEvent.fireAt + 1;
			le4.spawnNodeController = (sourceTimedEvent as TimedSpawnEvent).spawnNodeController;
			this.spawnEventsList.Add(le4);
		} else {
			Debug.LogWarning("This type of Event doens't have the Clone Method implemented.");
			// Returns before SetupEvents, leaving the merged list unchanged.
			return;
		}
		
		SetupEvents();
	}

	public List<TimedEvent> GetEventList() {
		return this.timedEventList;
	}

	/// <summary>
	/// Gets the fireAt time of the last event on the List. Returns 0 if empty.
	/// </summary>
	public float GetLastEventFireAt() {
		// Reads the sorted merged list, so the last entry has the latest fireAt among the events
		// still in it.
		if(timedEventList.Count > 0) {
			return this.timedEventList[this.timedEventList.Count - 1].fireAt;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Starts the Timer
	/// </summary>
	public void StartTimer() {
		this.isRunning = true;
	}

	protected IEnumerator CheckEvents() {		
		// Cleared first, so Update starts no second check while this one waits.
		this.checkEvents = false;
		List<TimedEvent> firedEvents = new List<TimedEvent>();
		
		foreach (TimedEvent tEvent in this.timedEventList) {
			if(tEvent.Fire(this.elapsedTime)) {
				firedEvents.Add(tEvent);
			} else {
				// Stops at the first event that does not fire, relying on fireAt order.
				break;
			}
		}
		
		foreach(TimedEvent tEvent in firedEvents) {
			this.timedEventList.Remove(tEvent);
		}
		
		// Waits timeStep seconds before re-enabling checks, so a due event can fire about that
		// long after its time.
		yield return this.timeStepWaitingTime;
		this.checkEvents = true;
	}

	/// <summary>
	/// Fastforwards the elapsed time of this mission.
	/// </summary>
	public void FastForward (float time) {
		// Only moves the clock; due events fire at the next check.
		this.elapsedTime += time;
	}

	/// <summary>
	/// Gets the elpased time.
	/// </summary>
	/// <returns>The elpased time.</returns>
	public float GetElpasedTime () {
		return this.elapsedTime;
	}
	
	protected int CompareTimedEventOrder(TimedEvent eventA, TimedEvent eventB) {
		// A null event sorts before any other.
		if (eventA == null) {
			if (eventB == null) {
				return 0;
			}
			return -1;
		} else {
			if(eventA.fireAt > eventB.fireAt) {
				return 1;
			} else if(eventA.fireAt < eventB.fireAt) {
				return -1;
			} else {
				return 0;
			}
		}
	}

	public enum TimmedEventType {
		UI,
		Communication,
		Spawn,
		PowerUp,
		MissionEnd,
		MissionSpeed,
		Script
	}
}
