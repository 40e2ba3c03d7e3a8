/*
 * Targets the scene that is currently loaded, so a click reloads it.
 */
using UnityEngine;

public class RetryButton : NavigationButton {
		private void Start() {
				this.levelToLoad = Application.loadedLevelName;
		}
}
