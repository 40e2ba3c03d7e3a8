// Stand-in for NGUI 2.x's controls UISlider, UICheckbox, UIButtonColor, UIButton, UIButtonKeys (UI library, not rebuilt).
using UnityEngine;

public class UISlider : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;

	/// <summary>0..1; a change is sent as `functionName(float)` to `eventReceiver` when that is set.</summary>
	public float sliderValue {
		get { return rawValue; }
		set {
			float v = value < 0f ? 0f : (value > 1f ? 1f : value);
			if (v == rawValue) return;
			rawValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UICheckbox : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	[SerializeField] bool mChecked;

	/// <summary>A change is sent as `functionName(bool)` to `eventReceiver` (when set), as NGUI does.</summary>
	public bool isChecked {
		get { return mChecked; }
		set {
			if (value == mChecked) return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	// A click (NGUI's UICamera event) toggles the box.
	void OnClick() { isChecked = !isChecked; }
}

public class UIButtonColor : MonoBehaviour { }

public class UIButton : UIButtonColor {
	[SerializeField] bool mEnabled = true;

	/// <summary>A disabled button has its collider off, so NGUI sends it no clicks.</summary>
	public bool isEnabled {
		get { return mEnabled; }
		set {
			mEnabled = value;
			Collider c = collider;
			if (c != null) c.enabled = value;
		}
	}
}

/// <summary>Keyboard/joystick navigation links between buttons (kept, not driven).</summary>
public class UIButtonKeys : MonoBehaviour {
	public bool startsSelected;
	public UIButtonKeys selectOnDown;
}
