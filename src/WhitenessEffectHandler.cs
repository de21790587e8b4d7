/*
 * Animates a _Whiteness shader float on the materials passed to SetMaterials, using a four-state
 * machine stepped once per frame. Idle applies NormalWhiteness once and then waits. While
 * Activate's flag holds, the value ramps from MinWhiteness toward MaxWhiteness every
 * DesiredCycleDuration seconds and restarts, and after Deactivate the next frame returns to Idle.
 * Each state change takes effect one frame later.
 */
using UnityEngine;
using System.Collections.Generic;

public class WhitenessEffectHandler : MonoBehaviour 
{
	private enum State
	{
		Idle_Enter = 0,
		Idle_Do,
		Active_Enter,
		Active_Do,
	};

	private List<Material> Materials;

	//Stuff related to animation
	private float CurrentWhiteness;
	public float NormalWhiteness = 0.5f;
	public float MinWhiteness = 0.6f;
	public float MaxWhiteness = 0.8f;
	private float CurrentCycleDuration;
	public float DesiredCycleDuration = 0.5f;

	private bool IsActive;

	/// <summary>
	/// Starts at Idle_Enter, the zero value, so the first Update applies NormalWhiteness. Materials
	/// handed over after that frame don't get it until the state returns to Idle_Enter.
	/// </summary>
	private State CurrentState;

	void Update () 
	{
		switch (CurrentState) 
		{
			case State.Idle_Enter: 
			{
				CurrentWhiteness = NormalWhiteness;
				SetWhitenessLevel(CurrentWhiteness);

				CurrentState = State.Idle_Do;
			}
			break;
			case State.Idle_Do: 
			{
				if (IsActive) 
					CurrentState = State.Active_Enter;
			}
			break;
			case State.Active_Enter: 
			{
				CurrentCycleDuration = 0;

				CurrentState = State.Active_Do;
			}
			break;
			case State.Active_Do: 
			{
				// With the defaults, 0.25 s into a 0.5 s cycle gives 0.5 * (0.8 - 0.6) + 0.6 =
				// 0.7.
				CurrentWhiteness = ((CurrentCycleDuration / DesiredCycleDuration)
									* (MaxWhiteness - MinWhiteness)) 
									+ MinWhiteness;

				SetWhitenessLevel(CurrentWhiteness);

				CurrentCycleDuration = CurrentCycleDuration + Time.deltaTime;
				// Subtracting one period rather than zeroing carries the leftover time into the
				// next cycle.
				if (CurrentCycleDuration >= DesiredCycleDuration)
					CurrentCycleDuration = CurrentCycleDuration - DesiredCycleDuration;


				if (!IsActive) 
					CurrentState = State.Idle_Enter;
			}
			break;

		}

	}

	//----------------------------------------------
	#region General Public Methods
	public void SetMaterials(List<Material> Materials)
	{
		this.Materials = Materials;
	}
	//-------------------------------
	public void Activate()
	{
		this.IsActive = true;
	}
	//-------------------------------
	public void Deactivate()
	{
		this.IsActive = false;
	}
	#endregion

	//----------------------------------------------
	#region Private Methods

	void SetWhitenessLevel (float Value) 
	{
		if (Materials != null) 
		{
			foreach (Material M in Materials) 
			{
				if (M)
					M.SetFloat ("_Whiteness", Value);
			}
		}
	}
	#endregion
}
