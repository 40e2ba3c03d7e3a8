using UnityEngine;

/// <summary>
/// Breaks a destroyed structure apart: on the destructible's object, it untags the wreck (so
/// nothing aims at it), turns off its collider, lets every RagdollPart below it fall and removes
/// the object after destructionDelay.
/// </summary>
public class DestructionController : MonoBehaviour
{
	public float destructionDelay = 5f;

	public void StartDestruction()
	{
		gameObject.tag = "Untagged";
		if (collider)
		{
			collider.enabled = false;
		}
		RagdollPart[] parts = GetComponentsInChildren<RagdollPart>();
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i].ActivatePart();
		}
		Destroy(gameObject, destructionDelay);
	}
}
