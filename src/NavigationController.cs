/*
 * Switches scenes. NavigateTo stores parameters in a static map and records the current scene
 * name. It can spawn a loading screen, then busy-waits the navigation delay, resumes the game and
 * loads the target scene. The next scene reads values back through GetParameter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

public class NavigationController : MonoBehaviour {
	
	public static NavigationController Instance;
	
	/// <summary>
	/// Static so the values outlive the scene change; every navigation clears or replaces it.
	/// </summary>
	protected static Dictionary<string, object> navigationParameters = new Dictionary<string, object>();
	public static string LastSceneLoaded { get; set; }
	
	// Atributos para o controle da troca de cenas
	public GameObject loadingScreenPrefab = null;
	public float navigationDelay = 1.0f;
	
	void Awake() {
		Instance = this;
	}
	
	public void NavigateTo(string sceneName, bool showLoadingScreen) {
		NavigateTo(sceneName, null, showLoadingScreen);
	}
	
	// Metodo que realiza a troca de cenas
	public void NavigateTo( string sceneName, Dictionary<string, object> parameters, bool showLoadingScreen) {
		System.GC.Collect();
		
		// Cleared before any replacement, so a call without parameters leaves the map empty. With
		// parameters, the caller's dictionary itself becomes the map.
		navigationParameters.Clear();
		LastSceneLoaded = Application.loadedLevelName;
		
		if(parameters != null) {
			navigationParameters = parameters;
		}
		
		// Create the loading screen
		if(showLoadingScreen) {
			Instantiate( loadingScreenPrefab );
		}

		// Move to the next scene with a delay
		LoadLevelWithDelay(sceneName, navigationDelay);
	}
	
	/// <summary>
	/// Blocks the main thread in a spin loop until TimeSpan.Seconds reaches the delay. Seconds
	/// counts whole seconds, so a delay of 1.0 waits one second and 1.5 waits two.
	/// </summary>
	private void LoadLevelWithDelay(string sceneName, float delay) {
		long now = DateTime.Now.Ticks;
		TimeSpan elapsedSpan = new TimeSpan(0);
		
		while(elapsedSpan.Seconds < delay) {
			elapsedSpan = new TimeSpan(DateTime.Now.Ticks - now);
		}
		
		GameController.Resume();
		Application.LoadLevel(sceneName);
	}
	
	public T GetParameter<T>(string parameterName)
	{
		// A missing name logs an error and returns the type's default value. A stored value of
		// another type makes the cast throw.
		if(navigationParameters.ContainsKey(parameterName)) {
			return (T) navigationParameters[parameterName];
		} else {
			UnityEngine.Debug.LogError("Parameter [" + parameterName + "] doesn't exists!");
			return default(T);
		}
	}
}
