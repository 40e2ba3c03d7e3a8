/*
 * Places boundary markers at the edges of the main camera's view and answers screen-space
 * questions about world points. Start replaces sideOffset with the camera config's maxMovement for
 * the current aspect ratio and caches the two side BoxColliders. It then calls UpdateBoundaries,
 * which snaps top, bottom, left and right to the screen edges, derives the corner markers,
 * stretches the top and bottom scale and sizes the side colliders. The query methods project a
 * point through Camera.main and compare it against Screen dimensions, so their answers depend on
 * the current resolution.
 */
using UnityEngine;

public class BoundariesController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so other scripts can use it only after this object has awakened.
	/// </summary>
	public static BoundariesController Instance;

	public Transform left;
	public Transform right;
	public Transform leftBottom;
	public Transform rightBottom;
	public Transform top;
	public Transform bottom;
	
	/// <summary>
	/// Local z offsets applied after snapping to the screen edge, pushing the top marker outward
	/// and the bottom marker inward.
	/// </summary>
	public float topOffset = 18;
	public float bottomOffset = 1;
	/// <summary>
	/// The inspector value is overwritten in Start by the camera config's maxMovement.
	/// </summary>
	public float sideOffset = 5;
	private BoxCollider leftCollider;
	private BoxCollider rightCollider;

	/// <summary>
	/// Pixel margins used by IsWithinHorizontalLimits and IsWithinVerticalLimits.
	/// </summary>
	private float horizontalOffset = 10;
	private float verticalOffset = 15;
	
	public Transform proximityTrigger;
	/// <summary>
	/// Local z distance ahead of the top marker where proximityTrigger is placed.
	/// </summary>
	private float proximityTriggerOffset = 17;

	private Vector3 topScreenPos;
	private Vector3 bottomScreenPos;
	private Vector3 leftScreenPos;
	private Vector3 rightScreenPos;
	
	private void Awake() {
		Instance = this;
	}

	private void Start() {
		// The colliders must be cached before UpdateBoundaries runs, because it writes their size
		// and center.
		sideOffset = CameraUtil.Instance.GetCameraConfig(Camera.main.aspect).maxMovement;
		leftCollider = left.gameObject.GetComponent<BoxCollider>();
		rightCollider = right.gameObject.GetComponent<BoxCollider>();
		UpdateBoundaries();
	}

	public void UpdateBoundaries() {
		// The screen point keeps its depth, so only y moves to the top edge and the world point
		// stays at the same camera distance.
		topScreenPos = Camera.main.WorldToScreenPoint(top.position);
		topScreenPos.y = Screen.height;
		top.position = Camera.main.ScreenToWorldPoint(topScreenPos);
		top.localPosition = new Vector3(top.localPosition.x, 0, top.localPosition.z + topOffset);

		bottomScreenPos = Camera.main.WorldToScreenPoint(bottom.position);
		bottomScreenPos.y = 0;
		bottom.position = Camera.main.ScreenToWorldPoint(bottomScreenPos);
		bottom.localPosition = new Vector3(bottom.localPosition.x, 0, bottom.localPosition.z - bottomOffset);

		leftScreenPos = Camera.main.WorldToScreenPoint(left.position);
		leftScreenPos.x = 0;
		left.position = Camera.main.ScreenToWorldPoint(leftScreenPos);
		// Left and right take the top marker's already updated z, so the side markers start at the
		// top edge.
		left.localPosition = new Vector3(left.localPosition.x - sideOffset, 0, top.localPosition.z);

		rightScreenPos = Camera.main.WorldToScreenPoint(right.position);
		rightScreenPos.x = Screen.width;
		right.position = Camera.main.ScreenToWorldPoint(rightScreenPos);
		right.localPosition = new Vector3(right.localPosition.x + sideOffset, 0, top.localPosition.z);
		
		// The corners copy the side x before the extra outward shift below, so they stay at the
		// screen edge plus sideOffset.
		leftBottom.localPosition = new Vector3(left.localPosition.x, 0, bottom.localPosition.z);
		rightBottom.localPosition = new Vector3(right.localPosition.x, 0, bottom.localPosition.z);

		// The additional 14 local units outward move only the left and right markers, not the
		// corners.
		left.localPosition = new Vector3(left.localPosition.x - 14, left.localPosition.y, left.localPosition.z); 
		right.localPosition = new Vector3(right.localPosition.x + 14, right.localPosition.y, right.localPosition.z);
		
		// Left and right share the same z and y, so this is their x gap; sides at x -30 and 30
		// give a width of 60.
		float lineHorizontalDistance = Vector3.Distance(left.localPosition, right.localPosition);
		top.localScale = new Vector3(lineHorizontalDistance, top.localScale.y, top.localScale.z);
		bottom.localScale = new Vector3(lineHorizontalDistance, bottom.localScale.y, bottom.localScale.z);
		
		// The collider length equals the top-to-bottom distance, and a center of minus half makes
		// it run from the side marker at top z down toward the bottom; for top z 40 and bottom z
		// -10 with equal x, size is 50 and center is -25.
		float lineVerticalDistance = Vector3.Distance(bottom.localPosition, top.localPosition);
		leftCollider.size = new Vector3(leftCollider.size.x, leftCollider.size.y, lineVerticalDistance);
		leftCollider.center = new Vector3(leftCollider.center.x, leftCollider.center.y, -(lineVerticalDistance/2));
		rightCollider.size = new Vector3(rightCollider.size.x, rightCollider.size.y, lineVerticalDistance);
		rightCollider.center = new Vector3(rightCollider.center.x, rightCollider.center.y, -(lineVerticalDistance/2));
		
		// Centered on x 0 and ahead of the top edge; a top z of 40 puts the trigger at 57.
		proximityTrigger.localPosition = new Vector3(0,0, top.localPosition.z + proximityTriggerOffset);
	}
	
	/// <summary>
	/// True only when both checks pass, and each check projects the point separately.
	/// </summary>
	public bool IsWithinLimits(Vector3 positionToTest) {
		if (IsWithinHorizontalLimits(positionToTest) && IsWithinVerticalLimits(positionToTest)) {
			return true;
		}
		return false;
	}
	
	public bool IsWithinHorizontalLimits(Vector3 positionToTest) {
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(positionToTest);
		// The bounds are inclusive; with a width of 800, x must lie between 10 and 790.
		if (screenPosition.x >= 0 + horizontalOffset  && screenPosition.x <= Screen.width - horizontalOffset ) {
			return true;
		}
		return false;
	}
	
	public bool IsWithinVerticalLimits(Vector3 positionToTest) {
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(positionToTest);
		if (screenPosition.y >= 0 + verticalOffset  && screenPosition.y <= Screen.height - verticalOffset) {
			return true;
		}
		return false;
	}
	
	public bool IsOnTheLeftSide(Vector3 positionToTest) {
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(positionToTest);
		// Screen.width / 2 is integer division, so a width of 801 gives a midline of 400.
		if (screenPosition.x < Screen.width / 2) {
			return true;
		}
		return false;
	}
	
	public bool IsBehindMissionEnvironment(Vector3 positionToTest) {
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(positionToTest);
		// True once the point projects at least 50 pixels below the bottom screen edge.
		if (screenPosition.y <= -50) {
			return true;
		}
		return false;	
	}
}
