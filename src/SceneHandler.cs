/*
 * Runs a per-frame state machine that moves from an intro transition, through an optional delay
 * and load, to an outro transition and a switch to SceneName. CurrentState starts at
 * TransitionIn_Enter, the enum's default value. Each *_Enter state does one-time setup and hands
 * over to its *_Do state, which polls until its condition holds. OnTransitionInComplete and
 * OnTransitionOutComplete set flags that Update consumes, and LoadScene sets the flag that ends
 * the idle wait when auto loading is off. With IsAsyncLoading the scene loads in the background
 * and is activated after the outro; otherwise it loads synchronously at that point.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneHandler : MonoBehaviour {

	/// <summary>
	/// Set by the public callbacks and cleared by Update once consumed, so each completion is acted
	/// on once.
	/// </summary>
	private bool IsTransitionInCompleted;
	private bool IsTransitionOutCompleted;
	private bool IsTransitionOutStarting;

	[Header("===> Loading Configurations")]
	public bool IsAsyncLoading = true;
	public bool IsAutoLoadingEnabled = true;
	public float DesiredDelayDuration = 2.0f;
	private float CurrentDelayDuration;
	public string SceneName;
	public GameObject LoadingText;
	private AsyncOperation AO;
	public Transform ProgressBar;
	public Text PercentageText;
	public GameObject TransitionGameObject;
	public bool IsShowingPercentageSign = true;
	private enum State { 
		TransitionIn_Enter,TransitionIn_Do,
		Idle_Enter, Idle_Do,
		Delay_Enter,Delay_Do,
		Load_Enter,Load_Do,
		TransitionOut_Enter,TransitionOut_Do,
		End_Enter,End_Do
	};
	private State CurrentState;

	#region Internal Functions
	// Use this for initialization
	void Start () {
		if(LoadingText)
			LoadingText.SetActive(false);
		if(ProgressBar){
			Vector3 Temp = ProgressBar.transform.localScale;
			Temp.x = 0.0f;
			ProgressBar.transform.localScale = Temp;
		}
		UpdateProgressText(0.0f);
		if(TransitionGameObject){
			TransitionGameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch (CurrentState) {
		
			case State.TransitionIn_Enter:
				CurrentState = State.TransitionIn_Do;
				break;
		
			case State.TransitionIn_Do:
				// Without a transition object there is no animation to wait for, so this passes on
				// the first frame.
				if(!TransitionGameObject || (TransitionGameObject && IsTransitionInCompleted)){
					IsTransitionInCompleted = false;
					if(IsAutoLoadingEnabled){
						CurrentState = State.Delay_Enter;
					} else {
						CurrentState = State.Idle_Enter;
					}
				}
				break;
				
			case State.Idle_Enter:
				CurrentState = State.Idle_Do;
				break;
				
			case State.Idle_Do:
				if(IsTransitionOutStarting){
					IsTransitionOutStarting = false;
					CurrentState = State.TransitionOut_Enter;
				}
				break;
				
				
			case State.Delay_Enter:
				CurrentDelayDuration = 0.0f;
				CurrentState = State.Delay_Do;
				break;
		
			case State.Delay_Do:
				CurrentDelayDuration += Time.deltaTime;
				// Once the delay has elapsed the loading text appears; with synchronous loading
				// the outro plays first and the blocking scene load follows it.
				if(CurrentDelayDuration>= DesiredDelayDuration){
					if(LoadingText)
						LoadingText.SetActive(true);
					if(IsAsyncLoading){
						CurrentState = State.Load_Enter;
					} else {
						CurrentState = State.TransitionOut_Enter;
					}
				}
				break;
				
			case State.Load_Enter:
				AO = SceneManager.LoadSceneAsync(SceneName);
				// Keeps the loaded scene inactive so the current scene stays visible while the
				// fade-out plays. A scene not in the build gives no operation, which Load_Do reports.
				if(AO != null)
					AO.allowSceneActivation = false;
				CurrentState = State.Load_Do;
				break;
				
			case State.Load_Do:
				if(AO != null){
					// progress goes from 0 to .9 so we divide by 0.9 to have it go from 0 to 1
					float Progress = AO.progress / 0.9f;
					if(ProgressBar){
						Vector3 Temp = ProgressBar.transform.localScale;
						Temp.x = Progress;
						ProgressBar.transform.localScale = Temp;
					}
					UpdateProgressText(Progress);
					// Example: AO.progress 0.45 gives 0.5, shown as 50%; at 0.9 the bar is full
					// and the outro starts while the loaded scene is still held inactive.
					if(AO.progress >= 0.9f){
						CurrentState = State.TransitionOut_Enter;
					}
				} else {
					Debug.LogError("Loading Failed");
					CurrentState = State.End_Enter;
				}
				break;
				
			case State.TransitionOut_Enter:
				if(TransitionGameObject){
					Animator TransitionAnimator = TransitionGameObject.GetComponent<Animator>();
					if(TransitionAnimator){
		                TransitionAnimator.SetTrigger("Out");
					}
				}
				CurrentState = State.TransitionOut_Do;
				break;
				
			case State.TransitionOut_Do:
				if(!TransitionGameObject || (TransitionGameObject && IsTransitionOutCompleted)){
					IsTransitionOutCompleted = false;
					// AO is null on the idle path reached through LoadScene and whenever async
					// loading is off, so those cases load the scene synchronously here.
					if(IsAsyncLoading && AO != null){
						AO.allowSceneActivation = true;
					} else {
						SceneManager.LoadScene(SceneName);
					}
					CurrentState = State.End_Enter;
				}
				break;		
				
			case State.End_Enter:
				CurrentState = State.End_Do;
				break;
				
			case State.End_Do:
				//Do nothings
				break;
				
		}
	}
	
	/// <summary>
	/// The flag is read only in Idle_Do, which is reached only when auto loading is off; the new
	/// name is also what any later load uses.
	/// </summary>
	public void LoadScene(string Name){
		SceneName = Name;
		IsTransitionOutStarting = true;
	}
	
	/// <summary>
	/// Loads SceneName at once, bypassing the state machine and both transitions.
	/// </summary>
	public void LoadDefualtScene(){
		SceneManager.LoadScene(SceneName);
	}
	
	public void OnTransitionInComplete(){
		IsTransitionInCompleted = true;
	}
	
	public void OnTransitionOutComplete(){
		IsTransitionOutCompleted = true;
	}
	
	void UpdateProgressText(float Progress){
		if(PercentageText){
			// The cast truncates, so 0.999 shows as 99 and only a full 1.0 shows 100.
			PercentageText.text = ((int)(Progress *100)).ToString();
			if(IsShowingPercentageSign)
				PercentageText.text += "%";
		}
	}
	
	#endregion
}
