/*
 * Runs the in-mission HUD: score, remaining drones, life percent, shield rings, attached life and
 * objective bars, comm boxes and special weapon buttons. Start registers Messenger listeners for
 * shield and drone events, and OnDestroy removes them. Special weapon buttons live in two parallel
 * arrays, sized to specialButtonPods in Start, where one index means one pod. AddSpecialButton
 * fills them, FindSWButton and FireSpecialButton read them, and drone destruction destroys their
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Maps a weapon code to its button sprites. It is serializable so the array can be filled in the
/// inspector.
/// </summary>
[System.Serializable]
public class SpecialWeaponButtonConfig {
	public string 	weaponCode;
	public string 	inactiveButtonSpriteName;
	public string 	activeButtonSpriteName;
}

public class HUDController : MonoBehaviour {
	
	public static HUDController 	Instance;
	
	public CommBoxController 	regularCommBoxController;
	public CommBoxController 	timedCommBoxController;
	public GameObject			missionObjectivePod;
	public GameObject 			topLeftTable;
	public GameObject			specialWeaponButtonPrefab;
	public SpecialWeaponButtonConfig[] specialWeaponButtonConfigs;
	private GameObject[] 		specialWeaponButtonsObjects;
	private SpecialWeaponButton[] specialWeaponButtons;
	/// <summary>
	/// The arrays are sized from this field's Length, so the inspector count decides how many
	/// buttons can exist.
	/// </summary>
	public GameObject[]			specialButtonPods = new GameObject[3];
	public UILabel 				droneLifePercent;
	public UILabel 				dronesAvailable;
	public UILabel 				missionScore;
	public UISprite 			drone;
	public UISprite				shieldLargeRing;
	public UISprite				shieldMediumRing;
	public UISprite				shieldSmallRing;
	
	void Awake() {
		Instance = this;
	}
	
	// Use this for initialization
	void Start() {
		// AddSpecialButton and FireSpecialButton index these arrays, so Start has to run before
		// they are called.
		specialWeaponButtonsObjects = new GameObject[specialButtonPods.Length];
		specialWeaponButtons = new SpecialWeaponButton[specialButtonPods.Length];
		drone.spriteName = DroneSpawnController.Instance.droneHudSpriteName;
		
		// Both events carry current and max hit points, so they share one handler.
		Messenger<int, int>.AddListener("Drone Shield Activated", UpdateShieldStatus);
		Messenger<int, int>.AddListener("Drone Shield Hit", UpdateShieldStatus);
		Messenger.AddListener("Drone Shield Destruction", OnShieldDestruction);
		
		Messenger.AddListener("Drone Destroyed", OnDroneDestroyed);
	}
	
	void OnDestroy() {
		Messenger<int, int>.RemoveListener("Drone Shield Activated", UpdateShieldStatus);
		Messenger<int, int>.RemoveListener("Drone Shield Hit", UpdateShieldStatus);
		Messenger.RemoveListener("Drone Shield Destruction", OnShieldDestruction);
		
		Messenger.RemoveListener("Drone Destroyed", OnDroneDestroyed);
	}
	
	public void UpdateScore(int score) {
		missionScore.text = score.ToString();
	}
	
	public void UpdateDronesAvailable(int dronesAvailable) {
		this.dronesAvailable.text = dronesAvailable.ToString();
	}
	
	public void UpdateDroneLife(int currentHitPoint, int maxHitPoint) {
		// Integer percent, e.g. 45 of 60 hit points gives 75. A drone alive below 1 % shows 1 %.
		int hitPointPercentage = (currentHitPoint * 100) / maxHitPoint;
		
		// Negative hit points would give a negative percent, so it is clamped to 0.
		if(hitPointPercentage < 0)
			hitPointPercentage = 0;
		else if(currentHitPoint > 0 && hitPointPercentage < 1)
			hitPointPercentage = 1;
		
		droneLifePercent.text = hitPointPercentage.ToString() + " %";
	}
	
	public void UpdateShieldStatus(int currentHitPoint, int maxHitPoint) {
		// Integer percent: for example, 20 of 30 gives 66, which lights all three rings.
		int hitPointPercentage = (currentHitPoint * 100) / maxHitPoint;
		
		SetShieldStatus(hitPointPercentage);
	}
	
	public void OnShieldDestruction() {
		SetShieldStatus(0);
	}
	
	/// <summary>
	/// 0 or less clears every ring, 1 to 32 lights the small ring, 33 to 65 adds the medium ring,
	/// and 66 to 100 lights all three. Above 100 no branch matches and the colors stay as they
	/// were.
	/// </summary>
	public void SetShieldStatus(int hitPointPercentage) {
		if(hitPointPercentage <= 0){
			shieldSmallRing.color = Color.white;
			shieldMediumRing.color = Color.white;
			shieldLargeRing.color = Color.white;
		} else if(hitPointPercentage >= 1 && hitPointPercentage < 33) {
			shieldSmallRing.color = Color.cyan;
			shieldMediumRing.color = Color.white;
			shieldLargeRing.color = Color.white;
		} else if(hitPointPercentage >= 33 && hitPointPercentage < 66) {
			shieldSmallRing.color = Color.cyan;
			shieldMediumRing.color = Color.cyan;
			shieldLargeRing.color = Color.white;
		} else if(hitPointPercentage >= 66 && hitPointPercentage <= 100) {
			shieldSmallRing.color = Color.cyan;
			shieldMediumRing.color = Color.cyan;
			shieldLargeRing.color = Color.cyan;
		}
	}
	
	/// <summary>
	/// Adds the bar under the top-left table, repositions the table and shows the bar. The returned
	/// bar is what UpdateLifeBarStatus and DetachLifeBar expect.
	/// </summary>
	public LifeBarHUD AttachLifeBar(GameObject lifeBarPrefab, bool displayCountdown=true) {
		GameObject lifeBarHUD = NGUITools.AddChild(topLeftTable, lifeBarPrefab);
		UITable table = topLeftTable.GetComponent<UITable>();
        table.Reposition();
		
		LifeBarHUD result = lifeBarHUD.GetComponent<LifeBarHUD>();
		result.DisplayHUD(true, displayCountdown);
		
		return result;
	}
	
	public void DetachLifeBar(LifeBarHUD lifeBar) {
		// Unity's object check makes a null or already destroyed bar a no-op.
		if(lifeBar) {
			NGUITools.Destroy(lifeBar.gameObject);
			UITable table = topLeftTable.GetComponent<UITable>();
        	table.Reposition();
		}
	}
	
	public void UpdateLifeBarStatus(LifeBarHUD lifeBar, string bossShipName, int currentHitPoint, int maxHitPoint, float secondsToOverload, float elapsedTime) {
		lifeBar.UpdateValue(bossShipName, currentHitPoint, maxHitPoint, secondsToOverload, elapsedTime);
	}
	
	/// <summary>
	/// Reuses an existing button with the same code and just remounts the weapon. Otherwise it
	/// takes the requested slot, or the first free one if that slot is taken, and gives up with an
	/// error when all slots are full. For example, with three pods, position 1 taken and slot 0
	/// free, the button goes to slot 0.
	/// </summary>
	public void AddSpecialButton(SpecialWeapon specialWeapon, string weaponCode, int position) {		
		
		int actualPosition = position;
		SpecialWeaponButton swButton = FindSWButton(weaponCode);		
		if(swButton == null) {
			// Special Weapon Button does not exists
			
			if(specialWeaponButtons[actualPosition] != null) {
				// The desired position is not free
			    Debug.LogWarning("J? existe outra arma montada na posi??o: " + actualPosition);
				bool positionFound = false;
				for(int i=0; i<specialButtonPods.Length; i++) {				
					if(specialWeaponButtons[i] == null) {
						actualPosition = i;
						positionFound = true;
						break;
					}
				}
				
				if(!positionFound) {
					Debug.LogError("No more Special Button positions available.");
					return;
				}
			}
			
			
			// Spawned at the pod's pose, then parented with its scale reset to 1, so it takes the
			// pod's layout.
			GameObject sWButtonGO = Instantiate(specialWeaponButtonPrefab, specialButtonPods[actualPosition].transform.position, specialButtonPods[actualPosition].transform.rotation) as GameObject;
			sWButtonGO.transform.parent = specialButtonPods[actualPosition].transform;
			sWButtonGO.transform.localScale = new Vector3(1,1,1);
			
			swButton = sWButtonGO.GetComponent<SpecialWeaponButton>();
			specialWeaponButtonsObjects[actualPosition] = sWButtonGO;
			specialWeaponButtons[actualPosition] = swButton;
		}
		
		// The code has to appear in specialWeaponButtonConfigs, because the sprite names are read
		// from the match.
		SpecialWeaponButtonConfig wBtnConf = FindSWButtonConfig(weaponCode);
		
		swButton.MountSpecialWeapon(specialWeapon, weaponCode, wBtnConf.inactiveButtonSpriteName, wBtnConf.activeButtonSpriteName);
	}
	
	protected void OnDroneDestroyed() {
		DestroySpecialButtons();
		SetShieldStatus(0);
	}
	
	public void DestroySpecialButtons() {
		// Destroys the button objects, but the array slots keep their references.
		for(int i=0; i<specialWeaponButtonsObjects.Length; i++) {
			Destroy(specialWeaponButtonsObjects[i]);
		}
	}
	
	protected SpecialWeaponButton FindSWButton(string weaponCode) {
		for(int i=0; i<specialWeaponButtons.Length; i++) {
			if(specialWeaponButtons[i] != null && specialWeaponButtons[i].GetWeaponCode() == weaponCode) {
				return specialWeaponButtons[i];
			}
		}
		
		return null;
	}
	
	protected SpecialWeaponButtonConfig FindSWButtonConfig(string weaponCode) {
		for(int i=0; i<specialWeaponButtonConfigs.Length; i++) {
			if(specialWeaponButtonConfigs[i].weaponCode == weaponCode) {
				return specialWeaponButtonConfigs[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// A non-positive display time or an empty message list keeps whatever the chosen box already
	/// has.
	/// </summary>
	public void DisplayCommunication(bool isTimed, string portraitName, float displayTimePerMessage, List<CommMessage> commMessages) {
		
		CommBoxController commBoxController = null;
		if(isTimed) {
			commBoxController = timedCommBoxController;
		} else {
			commBoxController = regularCommBoxController;
		}
		
		commBoxController.portraitSprite.spriteName = portraitName;
		
		if(displayTimePerMessage > 0f) {
			commBoxController.displayTimePerMessage = displayTimePerMessage;
		}
		
		if(commMessages.Count > 0) {
			commBoxController.commMessages = commMessages;
		}
		
		commBoxController.DisplayBox();
	}
	
	/// <summary>
	/// Points every UIAnchor in the new UI at the HUD's camera, so its anchoring is computed
	/// against that camera.
	/// </summary>
	public GameObject AttachUI(GameObject uiPrefab, GameObject dock) {
		GameObject uiGO = Instantiate(uiPrefab, dock.transform.position, dock.transform.rotation) as GameObject;
		uiGO.transform.parent = dock.transform;
		uiGO.transform.localScale = new Vector3(1,1,1);
		
		Camera cam = this.GetComponentInChildren<Camera>();
		UIAnchor[] anchors = uiGO.GetComponentsInChildren<UIAnchor>();
		foreach (UIAnchor ach in anchors) {
			ach.uiCamera = cam;
		}
		
		return uiGO;
	}
	
	public MissionObjectiveHUD AttachMissionObjectiveBar(GameObject missionObjectiveHUDPrefab) {
		return AttachMissionObjectiveBar(missionObjectiveHUDPrefab, Vector3.zero);
	}
	
	/// <summary>
	/// The offset is applied as a local position after parenting, so it is relative to the pod.
	/// </summary>
	public MissionObjectiveHUD AttachMissionObjectiveBar(GameObject missionObjectiveHUDPrefab, Vector3 offset) {
		GameObject missionObjectiveGO = (GameObject) Instantiate(missionObjectiveHUDPrefab, missionObjectivePod.transform.position, missionObjectivePod.transform.rotation);
		missionObjectiveGO.transform.parent = missionObjectivePod.transform;
		missionObjectiveGO.transform.localScale = new Vector3(1,1,1);
		
		missionObjectiveGO.transform.localPosition = offset;
		
		return missionObjectiveGO.GetComponent<MissionObjectiveHUD>();
	}
	
	public void FireSpecialButton(int buttonIndex) {
		// Indexes past the last slot and empty slots are ignored.
		if(buttonIndex <= specialWeaponButtons.Length-1 && specialWeaponButtons[buttonIndex]) {
			specialWeaponButtons[buttonIndex].ManualFire();
		}
	}
}
