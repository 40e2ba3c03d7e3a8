using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The HUD's communication box: shows a portrait and a list of messages, one after another, then
/// hides itself.
/// </summary>
public class CommBoxController : MonoBehaviour {

	public UISprite portraitSprite;
	public UILabel label;
	public float displayTimePerMessage = 6.0f;
	public List<CommMessage> commMessages = new List<CommMessage>();

	/// <summary>
	/// Shows the box and starts its messages from the first; a box already showing starts over.
	/// </summary>
	public void DisplayBox() {
		gameObject.SetActive(true);
		StopCoroutine("ShowMessages");
		StartCoroutine("ShowMessages");
	}

	private IEnumerator ShowMessages() {
		// A copy, so a new message list handed over meanwhile does not break the loop.
		List<CommMessage> messages = new List<CommMessage>(commMessages);
		foreach (CommMessage message in messages) {
			label.text = message.Message;
			yield return new WaitForSeconds(displayTimePerMessage);
		}
		gameObject.SetActive(false);
	}
}
