using UnityEngine;

/// <summary>
/// Plays the ship's combat clips on the Animation of its model (a child) and switches its engine
/// trails. A clip the model does not have is skipped.
/// </summary>
public class EnemyShipAnimator : MonoBehaviour {

	public string attackClip = "attack";
	public string defenseClip = "defense";
	public string idleClip = "idle";
	public GameObject[] trails;

	protected Animation shipAnimation;

	void Awake() {
		shipAnimation = GetComponentInChildren<Animation>();
	}

	public void StartAttack() {
		Play(attackClip);
	}

	public void StartDefense() {
		Play(defenseClip);
	}

	public void StartIdle() {
		Play(idleClip);
	}

	public void ActivateTrail(bool active) {
		for(int i = 0; i < trails.Length; i++) {
			trails[i].SetActive(active);
		}
	}

	protected void Play(string clipName) {
		if(shipAnimation && shipAnimation.GetClip(clipName)) {
			shipAnimation.CrossFade(clipName);
		}
	}
}
