using UnityEngine;

/// <summary>
/// A yes/cancel dialog: the answer is sent by name (yesFunction or cancelFunction) to
/// eventReceiver. Its Yes and Cancel buttons call OnYes and OnCancel (their button messages).
/// </summary>
public class AlertBoxController : MonoBehaviour {

	public UILabel textLabel;
	public GameObject eventReceiver;
	public string yesFunction;
	public string cancelFunction;

	public void OnYes() {
		Answer(yesFunction);
	}

	public void OnCancel() {
		Answer(cancelFunction);
	}

	private void Answer(string functionName) {
		eventReceiver.SendMessage(functionName);
	}
}
