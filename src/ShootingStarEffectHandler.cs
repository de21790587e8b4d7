/*
 * Repeats a loop: pick a random z rotation and delay, wait, raise the animator's Start bool for
 * one frame, then wait until the animator is back in ShootingStar_Idle.
 */
using UnityEngine;

public class ShootingStarEffectHandler : MonoBehaviour {

	private float DesiredDelayDuration;
	private float CurrentDelayDuration;
	public float MinDesiredDelayDuration = 1.0f;
	public float MaxDesiredDelayDuration = 5.0f;

	public float RotationFactor = 45.0f;

	private enum State {
		Idle_Entry, Idle_Do,
		Run_Entry,Run_Do
	};
	private State CurrentState;

	private Animator A;

	// Use this for initialization
	void Start () {
		A = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		switch (CurrentState) {
		
			case State.Idle_Entry:
				// Randomize rotation and delay
				Vector3 R = transform.eulerAngles;
				// Rotation is a whole multiple of RotationFactor: with 45, the integer
				// Random.Range(0, 8) yields 0 to 7, so 0 to 315 degrees.
				R.z = RotationFactor * Random.Range(0,(int) (360.0f/RotationFactor));
				transform.eulerAngles = R;
				DesiredDelayDuration = Random.Range(MinDesiredDelayDuration,MaxDesiredDelayDuration);
				CurrentDelayDuration = 0.0f;
				CurrentState = State.Idle_Do;
				break;
		
			case State.Idle_Do:
				CurrentDelayDuration += Time.deltaTime;
				if(CurrentDelayDuration>= DesiredDelayDuration){
					if(A){
						A.SetBool("Start",true);
					}
					CurrentState = State.Run_Entry;
				}
				break;
				
			case State.Run_Entry:
				if(A){
					// Clearing the bool a frame after setting it makes it a one-shot start signal.
					A.SetBool("Start",false);
				}
				CurrentState = State.Run_Do;
				break;
		
			case State.Run_Do:
				AnimatorStateInfo ASI = A.GetCurrentAnimatorStateInfo(0);
				if(ASI.IsName("ShootingStar_Idle")){
					CurrentState = State.Idle_Entry;
				}
				break;
		}
	}
}
