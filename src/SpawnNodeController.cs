/*
 * Node placed in the editor that creates a wave of objects and starts them one at a time. Start
 * binds the SpawnAction to this node, makes a matching iTween path relative to the node's
 * position, ensures a BoxCollider and may pre-create inactive instances. The first entry of the
 * proximity trigger fires the action once. Spawn supplies the object list, either newly built or
 * pre-created, and a coroutine activates one object per spawnRate interval. Each object goes to a
 * LaunchNodeController when one is present, otherwise to its own movement component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnNodeController : MonoBehaviour
{
	
	public SpawnAction spawnAction;
	protected Transform spawnPoint;
	protected List<GameObject> preInstantiatedSpawnObjects;
	/// <summary>
	/// One-shot flag: only the first proximity trigger entry fires the action.
	/// </summary>
	protected bool activated;
	public bool displayPathOnEditor;
	protected LaunchNodeController lnc; 
	public bool isTrigger = true;
	
	protected virtual void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "SkullAndBones.tif", true);
	}
	
	protected virtual void Awake() {
		lnc = gameObject.GetComponent<LaunchNodeController>();
	}

	protected virtual void Start() {
		spawnPoint = transform;
		spawnAction.SetNodeController(this);
		if (spawnAction.movementSolution == MovementSolution.iTween) {
			iTweenPath ip = gameObject.GetComponent<iTweenPath>();
			if (ip != null) {
				// The path name is taken from the component, and the path is adjusted relative to
				// the node's position.
				spawnAction.movementPathName = ip.pathName;
				iTweenPath itp = gameObject.GetComponent<iTweenPath>();
				TweenUtil.AdjustRelativePath(itp, transform.position);
			}
		}
       	
		// A BoxCollider is added only when none exists, so an inspector-configured collider is
		// kept.
		if (isTrigger && !gameObject.GetComponent<BoxCollider>()) {
		    gameObject.AddComponent<BoxCollider>();
		}

		if (spawnAction.preInstantiate) {
			preInstantiatedSpawnObjects = InstantiateSpawns();
		}
	}
	
	protected virtual List<GameObject> InstantiateSpawns() {
		return InstantiateSpawns(spawnAction);
	}
	
	protected virtual List<GameObject> InstantiateSpawns(SpawnAction action) {
		List<GameObject> spawnedObject = new List<GameObject>();
		for (int i = 0; i < action.spawnNumber; i++) {
			GameObject newGameObject = (GameObject)Instantiate(action.spawnPrefab, spawnPoint.position, spawnPoint.rotation);
			// Adds initialRotation degrees of yaw to the spawn point's rotation.
			newGameObject.transform.Rotate( new Vector3(0, action.initialRotation, 0));
			DropSystem ds = newGameObject.GetComponent<DropSystem>();
			if (ds != null && action.overrideDropChances) {
				ds.dropChances = action.dropChances;
			}
			// Objects stay inactive until StartSpawn enables them.
			newGameObject.SetActive(false);
			spawnedObject.Add(newGameObject);
		}

		return spawnedObject;
	}

	protected virtual void OnTriggerEnter(Collider col) {
		if ( col.CompareTag("ProximityTrigger") && !activated) {
			activated = true;
			spawnAction.FireAction();
		}
	}
 
 	public virtual List<GameObject> Spawn() {
		return Spawn(spawnAction);
 	}
 	
	public virtual List<GameObject> Spawn(SpawnAction action) {
		List<GameObject> list;
		if (!action.preInstantiate) {
			list = InstantiateSpawns(action);
		}
		else {
			// The list built in Start from spawnAction is reused, so a different action's prefab
			// and spawnNumber have no effect here, and every call returns the same list.
			list = preInstantiatedSpawnObjects;
		}
		StartCoroutine(StartSpawn(action, list));
		return list;
 	}
 	
	protected virtual IEnumerator StartSpawn(SpawnAction action, List<GameObject> spawnedObjects) {
		// One WaitForSeconds is created and reused for every step.
		WaitForSeconds spawnWaitTime = new WaitForSeconds(action.spawnRate);
		foreach(var spawn in spawnedObjects) {
			spawn.SetActive(true);
			if (lnc) {
				lnc.Launch(spawn);
			}
			else {
				ActivateSpawnMovement(spawn, action);
			}
			// The wait also follows the last object; with 5 objects at a rate of 0.5, activations
			// happen at 0, 0.5, 1.0, 1.5 and 2.0 seconds.
			yield return spawnWaitTime; 
		}
	}

	public void ActivateSpawnMovement(GameObject spawn) {
		ActivateSpawnMovement(spawn, spawnAction);
	}

	public void ActivateSpawnMovement(GameObject spawn, SpawnAction action) {
		if (action.movementSolution == MovementSolution.SelfHandled) {
			SpaceObjectMovement som = spawn.GetComponent<SpaceObjectMovement>();
			// SelfHandled objects move by themselves through SpaceObjectMovement.
			som.Move(action.movementSolution);
		}
		else if (action.movementSolution == MovementSolution.GoKit || action.movementSolution == MovementSolution.iTween) {
			EnemyShipMovement esm = spawn.GetComponent<EnemyShipMovement>();
			// Without a path name, no movement is started for GoKit or iTween.
			if (!string.IsNullOrEmpty(action.movementPathName)) {
				if (action.overrideMovementSpeed) {
					esm.Move(action.movementPathName, action.movementSpeed, action.lookAtPath, action.movementSolution);
				}
				else {
					esm.Move(action.movementPathName, action.lookAtPath, action.movementSolution);
				}
			}
		}
	}
	
	public float GetSpawnTime() {
		// Counts a wait after every object, so 5 objects at a rate of 0.5 give 2.5 seconds.
		return spawnAction.spawnNumber * spawnAction.spawnRate;
	}
}
