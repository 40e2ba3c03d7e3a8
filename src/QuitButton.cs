/*
 * On click, quits through the game controller.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour {
		private void OnClick() {
				GameController.Quit();
		}
}
