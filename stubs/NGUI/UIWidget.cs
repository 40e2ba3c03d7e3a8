// Stand-in for NGUI 2.x's widgets UIWidget, UILabel, UISprite, UIFilledSprite (UI library, not rebuilt: no drawing, the values are kept).
using UnityEngine;

/// <summary>Base of the drawn UI elements; `enabled` (from Behaviour) shows or hides it.</summary>
public abstract class UIWidget : MonoBehaviour {
	public Color color = Color.white;

	/// <summary>NGUI rebuilds the widget's geometry here; nothing is drawn in the stand-in.</summary>
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UIFilledSprite : UISprite { }
