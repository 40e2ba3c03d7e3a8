using UnityEngine;

/// <summary>
/// On a hit effect: fxCode is the pool the effect comes from (Damager.GetHitFx). With a lifeTime
/// above zero the effect goes back to that pool, or is destroyed when not pooled, after that many
/// seconds.
/// </summary>
public class FXController : MonoBehaviour
{
	public string fxCode;
	public float lifeTime;

	private float age;

	private void OnEnable()
	{
		age = 0f;
	}

	private void Update()
	{
		if (lifeTime <= 0f)
		{
			return;
		}
		age += Time.deltaTime;
		if (age >= lifeTime)
		{
			Recycle();
		}
	}

	public void Recycle()
	{
		if (!string.IsNullOrEmpty(fxCode) && PoolController.Instance && PoolController.Instance.IsPooled(fxCode))
		{
			PoolController.Instance.ReturnInstance(fxCode, gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
