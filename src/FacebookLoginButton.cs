/*
 * On click, starts a login through the shared integration manager.
 */
using UnityEngine;

public class FacebookLoginButton : MonoBehaviour {
	
	private void OnClick() {
		IntegrationManager.Instance.Login();
	}
}
