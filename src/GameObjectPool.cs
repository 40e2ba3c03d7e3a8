using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameObjectPool {

	public string code;
	public GameObject prefab;
	public int initialSize;
	/// <summary>
	/// Grows by one for every instance created and never shrinks, so it can exceed initialSize.
	/// </summary>
	protected int endSize;
	
	private Queue<GameObject> pool = new Queue<GameObject>();
	private int tryTentatives = 0;
	/// <summary>
	/// Caps how many consecutive unusable queue entries Pop skips by recursing before it stops
	/// retrying.
	/// </summary>
	private int maxTryTentatives = 10;

	public void Initialize() {
		for(int i = 0; i < this.initialSize; i++) {
			// Pushing deactivates each new instance, so the pool starts full of inactive objects.
			Push(GetNewInstance());
		}
	}

	private GameObject GetNewInstance() {
		GameObject pooledObject = PoolController.Instance.CreateInstance(this.prefab);
		this.endSize++;
		return pooledObject;
	}

	/// <summary>
	/// Adds an instance to the Pool.
	/// Note: It will disabled the object before adding it
	/// </summary>
	/// <param name="instance">Object to be added to the Pool</param>
	public void Push(GameObject instance) {
		instance.SetActive(false);
		this.pool.Enqueue(instance);
	}

	/// <summary>
	/// Returns an instance of the object from the Pool. If the pool is smaller
	/// or all objects are in use, created an aditional instance.
	/// Note: It will enabled the object before returning it
	/// </summary>
	/// <returns>Required instance</returns>
	public GameObject Pop() {
		GameObject pooledObject = null;
		
		// An empty queue never fails: it creates a fresh instance, which is returned active as
		// instantiated.
		if (this.pool.Count == 0) { // no more objects available in the pool
			pooledObject = GetNewInstance();
			// A retry that ends here also ends its count of skipped entries.
			this.tryTentatives = 0;
		} else { // there are object counnt available in the pool
			pooledObject = this.pool.Dequeue();
			// Destroyed entries (null) and entries still active in the scene are dropped from the
			// queue and Pop tries again.
			if(pooledObject == null || pooledObject.activeInHierarchy) { 
				this.tryTentatives++;
				if(this.tryTentatives <= this.maxTryTentatives) {
					return Pop();
				}
				// Past the cap the skipped entry is not handed out: a new instance ends the retries.
				pooledObject = GetNewInstance();
				this.tryTentatives = 0;
			} 
			// The retry counter is cleared after a retry within the cap (or past it, or in the
			// empty-queue branch above), so later Pops start counting from zero.
			if(this.tryTentatives > 0 && this.tryTentatives <= this.maxTryTentatives) {
				this.tryTentatives = 0;
			}
			
			pooledObject.SetActive(true);
		}
		
		return pooledObject;
	}
	
	// Getters & Setters -------
	
	public int GetPoolSize() {
		return this.pool.Count;
	}

	public int GetEndSize() {
		return endSize;
	}
}
