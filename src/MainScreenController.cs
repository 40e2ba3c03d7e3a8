/*
 * Drives the main menu. It requests Play Games authentication at start and syncs achievements when
 * that succeeds. The authentication handlers are attached in OnEnable and detached in OnDisable,
 * so they only run while the menu is enabled. Each enable also arranges the buttons: it picks a
 * starting selection for key or controller input, hides the full-version button in paid builds,
 * and hides quit on the platforms in the second check.
 */
using UnityEngine;

public class MainScreenController : MonoBehaviour {
	public UIGrid buttonGrid;
	public UIButtonKeys newButton;
	public UIButtonKeys resumeButton;
	public UIButtonKeys creditsButton;
	public UIButtonKeys fullVersionButton;
	public UIButtonKeys quitButton;
	
	private void Start () {
		PlayGameServices.authenticate();
	}
	
	private void OnEnable()
	{
		GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += AuthenticationFailedEvent;
		SetupMenuButtons();
	}
	private void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= AuthenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= AuthenticationFailedEvent;
	}
	void AuthenticationSucceededEvent( string param )
	{
        IntegrationManager.Instance.SynchronizeAchievements(null);
	}
    
    void AuthenticationFailedEvent( string error )
    {
        Debug.LogError( "authenticationFailedEvent: " + error );
    }

	/// <summary>
	/// On editor or web player builds, or when a joystick is reported, New is preselected for
	/// players without a callsign and Resume otherwise, so key navigation has a starting point.
	/// </summary>
	private void SetupMenuButtons() {
		if(Application.platform == RuntimePlatform.OSXEditor 
		   || Application.platform == RuntimePlatform.WindowsEditor
		   || Application.platform == RuntimePlatform.OSXWebPlayer
		   || Application.platform == RuntimePlatform.WindowsWebPlayer
		   || HasJoystick()) {
			if(string.IsNullOrEmpty(CareerRepository.Instance.GetCareer().Callsign)) {
				newButton.startsSelected = true;
				UICamera.selectedObject = newButton.gameObject;
			} else {
				resumeButton.startsSelected = true;
				UICamera.selectedObject = resumeButton.gameObject;
			}
		}
		if(!GameController.Instance.isFree) {
			fullVersionButton.gameObject.SetActive(false);
		}
		
		if(Application.platform == RuntimePlatform.BB10Player
			|| Application.platform == RuntimePlatform.WP8Player
			|| Application.platform == RuntimePlatform.OSXWebPlayer
			|| Application.platform == RuntimePlatform.WindowsWebPlayer
			|| Application.platform == RuntimePlatform.OSXEditor
		    || Application.platform == RuntimePlatform.IPhonePlayer
		    || Application.platform == RuntimePlatform.WindowsEditor) {
			// Clearing the credits button's down link keeps key navigation from moving onto the
			// quit button, which is hidden on the next line.
			creditsButton.selectOnDown = null;
			quitButton.gameObject.SetActive(false);
		}
		// Reposition runs after buttons are hidden so the grid lays out again around them.
		buttonGrid.Reposition();
	}
	private bool HasJoystick() {
		string[] joyStrings = Input.GetJoystickNames();
		// Any reported joystick name counts, even an empty one.
		if(joyStrings != null && joyStrings.Length > 0) {
			return true;
		}
		return false;
	}
}
