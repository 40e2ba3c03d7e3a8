/*
 * Serializable action types that other code can hold as data and later run through their
 * FireAction methods. Each one passes its settings to a scene object or a singleton controller: it
 * toggles objects, sends a script message, shows messages on the HUD, spawns through a node
 * controller, changes game speed, ends the mission, starts a boss fight, applies a drone config or
 * moves the dolly. The list helpers on CommAction and SpawnAction change their lists in place. A
 * SpawnAction must get its node controller before it fires, and its clones share that controller.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CommMessage  {

	public string Message;
}

[System.Serializable]
public class ActivationAction {
	public GameObject target;
	public bool activate = true;

	public void FireAction() {
		// A missing target makes the action do nothing, with no log.
		if (target == null) {
			return;
		}
		target.SetActive(activate);
	}
}

[System.Serializable]
public class ScriptAction {
	public GameObject  target;
	public string methodName;

	public void FireAction() {
		// Unlike ActivationAction, missing settings are logged as an error before returning.
		if (target == null || string.IsNullOrEmpty(methodName)) {
			Debug.LogError("Script Action is missing parameters.");
			return;
		}
		// The target object itself is the message argument, and DontRequireReceiver means no error
		// is raised when no component has the method.
		target.SendMessage(methodName, target, SendMessageOptions.DontRequireReceiver);
	}
}

[System.Serializable]
public class UIAction {
	public AttachedUIController uiController;
	public void FireAction() {
		uiController.AttachUIs();
	}
}

[System.Serializable]
public class CommAction {
	public bool isTimed = false;
	public string portraitName = "portrait";
	public float displayTimePerMessage = 6.0f;
	public List<CommMessage> commMessages = new List<CommMessage>();

	public void FireAction() {
		// The HUD gets the list itself, so later edits to commMessages change what a later call
		// shows.
		HUDController.Instance.DisplayCommunication(isTimed, portraitName, displayTimePerMessage, commMessages);
	}
	
	public void AddEmptyMessage() {
		commMessages.Add(new CommMessage());
	}
	
	public void RemoveMessage(CommMessage message) {
		commMessages.Remove(message);
	}
	
	/// <summary>
	/// Out-of-range indices are ignored. Example: with three messages, SwapMessage(0, 2) turns [a,
	/// b, c] into [c, b, a], SwapMessage(0, 3) leaves the list as it was, and equal indices change
	/// nothing.
	/// </summary>
	public void SwapMessage(int fromIndex, int toIndex) {
		if (fromIndex < 0 || toIndex < 0) {
			return;
		}
		if (fromIndex > commMessages.Count - 1 || toIndex > commMessages.Count - 1) {
			return;
		}
		
		CommMessage from = commMessages[fromIndex];
		commMessages[fromIndex] = commMessages[toIndex];
		commMessages[toIndex] = from;
	}
}

[System.Serializable]
public class SpawnAction {
	public GameObject spawnPrefab;
	public int spawnNumber = 1;
	public float spawnRate = 0.5f;
	public float initialRotation;
	public MovementSolution movementSolution;
	public string movementPathName;
	public bool overrideMovementSpeed;
	public float movementSpeed;
	public bool lookAtPath;
	public bool overrideDropChances;
	public List<DropChance> dropChances = new List<DropChance>();
	public bool preInstantiate;

	/// <summary>
	/// This is set only through SetNodeController, so FireAction needs that call first.
	/// </summary>
	protected SpawnNodeController spawnNodeController;
	
	public void SetNodeController(SpawnNodeController nodeController) {
		spawnNodeController = nodeController;
	}

	public void FireAction() {
		spawnNodeController.Spawn(this);
	}

	public void AddDropChance()
	{
		dropChances.Add(new DropChance());
	}
	
	public void RemoveDropChance(DropChance dropChance)
	{
		dropChances.Remove(dropChance);
	}
	
	/// <summary>
	/// Drop chances are cloned one by one so the clone's list can be edited on its own. The prefab,
	/// movement solution and node controller are shared by reference.
	/// </summary>
	public SpawnAction Clone() {
		SpawnAction clone = new SpawnAction();
		clone.spawnPrefab = spawnPrefab;
		clone.spawnNumber = spawnNumber;
		clone.spawnRate = spawnRate;
		clone.initialRotation = initialRotation;
		clone.movementSolution = movementSolution;
		clone.movementPathName = movementPathName;
		clone.overrideMovementSpeed = overrideMovementSpeed;
		clone.movementSpeed = movementSpeed;
		clone.lookAtPath = lookAtPath;
		clone.overrideDropChances = overrideDropChances;
		foreach (DropChance d in dropChances) {
			clone.dropChances.Add(d.Clone());
		}
		clone.preInstantiate = preInstantiate;
		clone.SetNodeController(spawnNodeController);
		return clone;
	}
}

[System.Serializable]
public class MissionSpeedAction {
	public GameBoxMovement.GameSpeed speedToApply;
	public bool controlSpaceCamera;
	public bool controlParticleShower;

	public void FireAction()
	{
		// Each speed sets the game box speed, then may restart the space camera and scale the
		// particle shower. Shower factors: Normal 1, Double 2, Triple 3, Half 0.75, Quarter 0.5,
		// Stop 0.25. Only Stop halts the camera; every other speed calls Move.
		switch (speedToApply)
		{
			case GameBoxMovement.GameSpeed.Normal:
				GameBoxMovement.Instance.MoveAtNormalSpeed();
				if (controlSpaceCamera)
				{
					SpaceCameraMovement.Instance.Move();
				}
				if (controlParticleShower)
				{
					ParticleShowerController.Instance.ChangeSpeed(1.0f);
				}
				break;
			case GameBoxMovement.GameSpeed.Double:
				GameBoxMovement.Instance.MoveAtDoubleSpeed();
                if (controlSpaceCamera)
                {
					SpaceCameraMovement.Instance.Move();
                }
				if (controlParticleShower)
				{
					ParticleShowerController.Instance.ChangeSpeed(2.0f);
				}
				break;
			case GameBoxMovement.GameSpeed.Half:
				GameBoxMovement.Instance.MoveAtHalfSpeed();
                if (controlSpaceCamera)
                {
					SpaceCameraMovement.Instance.Move();
                }
				if (controlParticleShower)
				{
					ParticleShowerController.Instance.ChangeSpeed(0.75f);
				}
				break;
			case GameBoxMovement.GameSpeed.Quarter:
				GameBoxMovement.Instance.MoveAtQuarterSpeed();
                if (controlSpaceCamera)
                {
					SpaceCameraMovement.Instance.Move();
                }
				if (controlParticleShower)
				{
					ParticleShowerController.Instance.ChangeSpeed(0.5f);
				}
				break;
            case GameBoxMovement.GameSpeed.Stop:
                GameBoxMovement.Instance.Stop();
                if (controlSpaceCamera)
                {
					SpaceCameraMovement.Instance.Stop();
                }
				if (controlParticleShower)
				{
					ParticleShowerController.Instance.ChangeSpeed(0.25f);
				}
                break;
			case GameBoxMovement.GameSpeed.Triple:
				GameBoxMovement.Instance.MoveAtTripleSpeed();
                if (controlSpaceCamera)
                {
					SpaceCameraMovement.Instance.Move();
                }
				if (controlParticleShower)
				{
					ParticleShowerController.Instance.ChangeSpeed(3.0f);
				}
				break;
		}
	}
}

[System.Serializable]
public class MissionEndAction {
	public void FireAction()
	{
		// The finish flag is set before OnLevelEnd, so that call already sees it.
		GameBoxMovement.Instance.Stop();
		LevelController.Instance.HasReachedFinish = true;
		LevelController.Instance.OnLevelEnd();
	}
}


[System.Serializable]
public class BossEncounterAction {
	public Boss boss;
	public void FireAction() {
		boss.EngageCombat();
	}
}

[System.Serializable]
public class PowerUpAction : GenericDroneConfig {
	public void FireAction()
	{
		// The config is applied only when both the level controller and its drone exist; otherwise
		// nothing happens.
		if (LevelController.Instance && LevelController.Instance.GetDrone())
		{
			ApplyConfig(LevelController.Instance.GetDrone());
		}
	}


}

[System.Serializable]
public class DollyAction {
	public enum DollyDirection { up, down, }
	
	public DollyDirection direction;
	public float speed;
	public float targetHight;

	public void FireAction()
	{
		// The speed is set before either dolly call, so that move starts with it.
		DollyController.Instance.speed = speed;
		// Down moves the dolly in and up moves it out, both toward targetHight.
		if (direction == DollyDirection.down)
		{
			DollyController.Instance.DollyIn(targetHight);
		} else if (direction == DollyDirection.up)
		{
			DollyController.Instance.DollyOut(targetHight);
		}
	}
}
