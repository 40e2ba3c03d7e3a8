using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton that builds every configured pool on Awake and looks pools up by their code string.
/// </summary>
public class PoolController : MonoBehaviour {

	/// <summary>
	/// Set in Awake and read by GameObjectPool when it instantiates, so pools only work once this
	/// component has woken.
	/// </summary>
	public static PoolController Instance;
	public List<GameObjectPool> objectsPools = new List<GameObjectPool>();
	
	/// <summary>
	/// Keyed by GameObjectPool.code. Two pools with the same code make Dictionary.Add throw during
	/// CreatePools.
	/// </summary>
	private Dictionary<string, GameObjectPool> poolDictionary = new Dictionary<string, GameObjectPool>();
	
	// Unity 
	private void Awake() {	

		// save reference itself
		Instance = this; 

		// Must run after Instance is set, because each pool's Initialize calls back into
		// PoolController.Instance.
		CreatePools();
	}

	// Auxiliary methods ==========================================================

	/// <summary>
	/// Call here the Initialize call of each pool and add it to the dictionary
	/// </summary>
	private void CreatePools() {

		foreach(GameObjectPool gop in this.objectsPools) {
			gop.Initialize();
			// Pools are filled before they are registered, so a pool becomes reachable by code
			// only once its initial instances exist.
			this.poolDictionary.Add(gop.code, gop);
		}
	}

	/// <summary>
	/// Creates a non pooled instance of the object
	/// </summary>
	/// <returns>Instance required</returns>
	/// <param name="prefab">Prefab to be istantiated</param>
	public GameObject CreateInstance(GameObject prefab) {
		return Instantiate(prefab) as GameObject;
	}

	/// <summary>
	/// Gets an instance of an object from the Pool
	/// Note: It will activate the object before returning it
	/// </summary>
	/// <returns>The pooled instance</returns>
	/// <param name="code">Code of the object pool</param>
	public GameObject GetInstance(string code) {
		// An unknown code throws KeyNotFoundException; use IsPooled first when the code may not
		// have a pool.
		return this.poolDictionary[code].Pop();
	}

	/// <summary>
	/// Returns the instance of the object back on the Pool
	/// </summary>
	/// <param name="code">Code of the object pool</param>
	/// <param name="instance">Instance to be returned</param>
	public void ReturnInstance(string code, GameObject instance) {
		// The instance is deactivated and queued in the pool for that code, whichever pool it
		// first came from.
		this.poolDictionary[code].Push(instance);
	}

	/// <summary>
	/// Verifies if a given pool exists in the dictionary
	/// </summary>
	/// <returns><c>true</c>, if it exists, <c>false</c> otherwise.</returns>
	/// <param name="code">Object pool code</param>
	public bool IsPooled(string code) {
		return poolDictionary.ContainsKey(code);
	}

	/// <summary>
	/// Dump generic information to Console. Useful for debugging purposes
	/// </summary>
	public void Dump() {
		Debug.Log("Dumping Object Pool Info:");
		foreach(GameObjectPool gop in this.objectsPools) {
			// End Size counts every instance the pool has created, including extras made when it
			// ran empty.
			Debug.Log("Pool Code / Name: " + gop.code + " / " + gop.prefab.name + " - Initial Size: " + gop.initialSize + " - End Size: " + gop.GetEndSize());
		}

	}
}
