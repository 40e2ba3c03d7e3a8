using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 618

[RequireComponent(typeof(SpawnNodeController))]
public class LaunchNodeController : MonoBehaviour {
	
	public enum EnemyType {Ship, Boss}
	public EnemyType enemyType;
	
	public Transform[] launchWaypoints;
	
	private SpawnNodeController spawnController;
	private Transform cachedTransform;
	
	public bool rescale = false;
	public float rescaleTime;
	public float initialScaleRate;
	
    // Use this for initialization
	void Start () {
		cachedTransform = transform;
		spawnController = gameObject.GetComponent<SpawnNodeController>();
	}

    public void Launch(GameObject spawn)
    {
        // A destroyed node's transform compares false, so the launch is skipped.
        if (!cachedTransform)
        { // Object destroyed, probably because the player destroyed it before arriving to this node.
            return;
        }
        
        // always start with the node position and finish at the fly path... then add desired waypoints
        List<Vector3> launchPath = new List<Vector3>();
        // Adding the start point twice gives the spline a control point before the first segment.
        launchPath.Add(cachedTransform.position);
		launchPath.Add(cachedTransform.position);
		int i = 0;
        for (; i < launchWaypoints.Length; i++) {
            launchPath.Add(launchWaypoints[i].position);
		}
		// duplicate the last one to avoid curl problems
		launchPath.Add(launchWaypoints[i-1].position);
        
        GoSpline path = new GoSpline(launchPath);
        path.buildPath();
		
		// using 25% of spawn speed to make it launch appraxmetly the same way he spawns.
		float spawnSpeed = GetSpawnSpeed(spawn) * 1.25f;
        float launchTime = path.GetPathLength() / spawnSpeed;

        PrepareLaunch(spawn, launchTime);
         
        Go.to(spawn.transform, launchTime, new TweenConfig().positionPath(path, false, GetLookAtType()).setEaseType(EaseType.SineIn).onComplete(
            (theTween) => {
                OnLaunchComplete(spawn);
                }
            )
        );
    }
	
	public void PrepareLaunch(GameObject spawn, float launchTime) {
		if(rescale) {
			// Set different scale
			Transform child = spawn.GetComponentInChildren<Animation>().transform;
			// The target is the scale the child has now; the child is shrunk, then tweened back to
			// it over rescaleTime.
			Vector3 initialScale = child.transform.localScale;
			child.localScale = initialScale * initialScaleRate;
			
			child.scaleTo(rescaleTime, initialScale, false);
		}
		
		if(enemyType == EnemyType.Ship) {
			// Configure enemy ship with launch time
			EnemyShip enemyShipScript = spawn.GetComponent<EnemyShip>();
            // The launch time is passed on so the ship's own timing matches the tween.
            enemyShipScript.Launch(launchTime);
		} else if (enemyType == EnemyType.Boss) {
			// Configure boss with launch time
			Boss basicBossScript = spawn.GetComponent<Boss>();
            basicBossScript.Launch(launchTime);
		}
	}
	
	public void OnLaunchComplete(GameObject spawn) {
		if(enemyType == EnemyType.Ship) {
			spawnController.ActivateSpawnMovement(spawn);
		} else if (enemyType == EnemyType.Boss) {
			Boss basicBossScript = spawn.GetComponent<Boss>();
			basicBossScript.EngageCombat();
		}
	}
	
	private float GetSpawnSpeed(GameObject spawn) {
		// The spawn action's speed override wins over the Movement component's speed.
		if(spawnController.spawnAction.overrideMovementSpeed) {
			return spawnController.spawnAction.movementSpeed;
		}
		
		Movement movementScript;
		movementScript = spawn.GetComponent<Movement>();
		return movementScript.movementSpeed;
	}
	
	private LookAtType GetLookAtType() {
		if(spawnController.spawnAction.lookAtPath) {
			return LookAtType.NextPathNode;
		} else {
			return LookAtType.None;
		}
	}
}
