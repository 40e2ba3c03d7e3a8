/*
 * On click, asks the shared integration manager to publish the score.
 */
using UnityEngine;

public class FacebookPublishScore : MonoBehaviour {
		private void OnClick() {
				IntegrationManager.Instance.PublishScore();
		}
}
