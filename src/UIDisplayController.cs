using UnityEngine;

// Generic Display control for UI windows that slides
public class UIDisplayController : MonoBehaviour {

	public TweenPosition[] positionTweens;
	protected bool closing = false;
	
	public virtual void Display()
	{
		// A Hide still sliding out is cancelled, so its callback leaves the window shown.
		closing = false;
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		
		for(int i = 0; i < positionTweens.Length; i++)
		{
			positionTweens[i].Play(true);	
		}
	}
	
	public virtual void Hide()
	{
		// The object is deactivated only in the tween callback after a Hide, not when a Display
		// tween finishes.
		closing = true;
		for(int i = 0; i < positionTweens.Length; i++)
		{
			positionTweens[i].Play(false);	
		}
	}
	
	public virtual void OnTweenCallback()
	{
		if(closing)
		{
			closing = false;
			if(gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
