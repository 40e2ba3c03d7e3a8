// Stand-in for NGUI 2.x's layout and camera parts UIGrid, UITable, UIAnchor, UICamera (UI library, not rebuilt).
using UnityEngine;

/// <summary>Reposition() lays the active children out in name order, one under another.</summary>
public class UIGrid : MonoBehaviour {
	public float cellHeight = 50f;
	public void Reposition() { NGUITools.Stack(transform, cellHeight); }
}

/// <summary>Reposition() lays the active children out in name order, one under another.</summary>
public class UITable : MonoBehaviour {
	public float cellHeight = 50f;
	public void Reposition() { NGUITools.Stack(transform, cellHeight); }
}

public class UIAnchor : MonoBehaviour {
	public Camera uiCamera;
}

public class UICamera : MonoBehaviour {
	/// <summary>The object that has the keyboard/joystick focus.</summary>
	public static GameObject selectedObject { get; set; }
}
