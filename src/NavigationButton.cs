/*
 * A base navigation button: on click it loads levelToLoad, passing any name/value parameters as a
 * dictionary and optionally showing a loading screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavigationButton : MonoBehaviour {
	public string levelToLoad;
	public bool showLoadingScreen = false;
	
	public List<NavigationParameter> parameterList = new List<NavigationParameter>();
	
	protected virtual void OnClick() {
		if(this.levelToLoad == string.Empty) {
			Debug.LogWarning("Trying to navigate no an unknown Level.");
			return;
		}
		if(parameterList.Count > 0) {
			Dictionary<string, object> dictParams = new Dictionary<string, object>();
			
			foreach(NavigationParameter param in parameterList) {
				// Dictionary.Add throws on a repeated key, so each parameter name must be unique
				// in the list.
				dictParams.Add(param.Name, param.Value);
			}
			NavigationController.Instance.NavigateTo(levelToLoad, dictParams, showLoadingScreen);
		} else {
			NavigationController.Instance.NavigateTo(levelToLoad, showLoadingScreen);
		}
	}
	
	/// <summary>
	/// Appends to the list, so adding the same name twice will make OnClick fail.
	/// </summary>
	public void AddParameter(string name, string value) {
		parameterList.Add(new NavigationParameter(name, value));
	}
}

/// <summary>
/// Serializable so that parameter lists can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class NavigationParameter {
	public string Name;
	public string Value;
	
	public NavigationParameter() {
	}
	public NavigationParameter(string name, string value) {
		this.Name = name;
		this.Value = value;
	}
} 
