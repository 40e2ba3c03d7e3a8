/*
 * Navigates back, falling back to the scene loaded last when no target level is set.
 */
using UnityEngine;

public class BackButton : NavigationButton {
		protected override void OnClick() {
				if(string.IsNullOrEmpty(this.levelToLoad)) {
					this.levelToLoad = NavigationController.LastSceneLoaded;
				}
				base.OnClick();
		}
}
