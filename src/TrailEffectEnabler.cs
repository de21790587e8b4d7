/*
 * Shows a trail's flame only after a delay equal to the trail's lifetime, which Start reads.
 * Enable starts a timer that Update advances until it swaps in the visible material, and Disable
 * cancels the timer and hides the flame at once.
 */
using UnityEngine;

public class TrailEffectEnabler : MonoBehaviour 
{
	#region Private Members
	private TrailRenderer TR;
	private float DesiredDelay;
	private float CurrentDelay;
	private bool ShouldEnable;
	#endregion

	#region Public Members
	public Material ShownFlame;
	public Material InvisibleFlame;
	#endregion

	//------------------------------------------------
	#region Unity Methods
	void Start ()
	{
		TR = GetComponent <TrailRenderer>();
		if (TR) 
		{
			DesiredDelay = TR.time;
			// Hides the flame without cancelling an Enable that another script's Start made first.
			TR.material = InvisibleFlame;
		}
	}
	//-------------------------------
	void Update ()
	{ 
		if (ShouldEnable) 
		{
			CurrentDelay = CurrentDelay + Time.deltaTime;

			if (CurrentDelay >= DesiredDelay  && TR) 
			{
				TR.material = ShownFlame;
				ShouldEnable = false;
			}
		}
	}
	#endregion
	
	//------------------------------------------------
	#region Public Methods

	public void Enable()
	{
		ShouldEnable = true;
		// Calling Enable again restarts the wait, so a 0.3 s trail always waits a full 0.3 s after
		// the latest call.
		CurrentDelay = 0;
	}
	//-------------------------------
	public void Disable()
	{
		ShouldEnable = false;
		if (TR) 
			TR.material = InvisibleFlame;
	}

	#endregion
}
