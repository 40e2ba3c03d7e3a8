/*
 * On click, opens the full-game URL supplied by the game controller.
 */
using UnityEngine;

public class FullGameButton : MonoBehaviour {
	
	private void OnClick () {
		Application.OpenURL(GameController.Instance.GetFullGameURL());
	}
}
