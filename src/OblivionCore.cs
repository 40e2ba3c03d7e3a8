using UnityEngine;

/// <summary>
/// Sits with the OblivionCoreMain; the shields whose mainDestructible is on this object report
/// their destruction here, and when the last one falls the core is engaged.
/// </summary>
public class OblivionCore : MonoBehaviour
{
	public OblivionCoreMain coreMain;

	protected int shieldsLeft;

	private void Start()
	{
		if (!coreMain)
		{
			coreMain = GetComponent<OblivionCoreMain>();
		}
		foreach (Object found in FindObjectsOfType(typeof(OblivionCoreShield)))
		{
			OblivionCoreShield shield = (OblivionCoreShield)found;
			if (shield.mainDestructible && shield.mainDestructible.gameObject == gameObject)
			{
				shieldsLeft++;
			}
		}
	}

	public void OnShieldDestruction()
	{
		shieldsLeft--;
		if (shieldsLeft == 0)
		{
			coreMain.Engage();
		}
	}
}
