/*
 * Base pickup that destroys itself after autoDestructTimer seconds, or on contact with a
 * Player-tagged collider after playing its optional collect sound.
 */
using UnityEngine;

public abstract class Collectible : MonoBehaviour {

	public string code;
	public AudioClip collectSound;
	protected Transform cachedTransform;

	public float autoDestructTimer = 10.0f;
	
	protected virtual void Start() {
		this.cachedTransform = transform;
		Destroy(this.gameObject, autoDestructTimer);
	}

	protected virtual void OnTriggerEnter(Collider col) {
		if(col.CompareTag("Player")) {
			
			if(collectSound != null) {
				SoundManager.PlaySFX(collectSound);
			}
			
			Destroy(this.gameObject);
		}
	}
}
