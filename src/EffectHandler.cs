/*
 * Plays the scene's two coin-collection effects when a collider with the configured tag enters
 * this trigger. Start looks the effects up by name, and the trigger callback raises a flag. On the
 * flag, Update starts each effect's Animator and plays a random clip on each effect's AudioSource.
 * The next frame it clears Start, then waits until an animator reaches IdleAnimationName before it
 * takes a new flag.
 */
using UnityEngine;

public class EffectHandler : MonoBehaviour {

    /// <summary>
    /// Private and not serialized, so it is filled only by the name lookup in Start; objects not
    /// found leave null entries that every loop skips.
    /// </summary>
    GameObject[] Effect;
    public string EffectGameObjectName;
    public AudioClip[] Audio;

    enum State { Idle_Entry, Idle_Do, Run_Entry, Run_Do };
    bool HasOccurred = false;
    State CurrentState = State.Idle_Entry;
    public string ObjectToCollideWithTag;
    /// <summary>
    /// Name of the Animator state that shows an effect has finished.
    /// </summary>
    public string IdleAnimationName;

    void Start() {
        if (Effect == null) {
            Effect = new GameObject[2];
            Effect[0] = GameObject.Find("Coin Collection 1");
            Effect[1] = GameObject.Find("Coin Collection 2");
        }
    }

    void Update() {
        switch (CurrentState) {
            case State.Idle_Entry: {
                    CurrentState = State.Idle_Do;
                }
                break;

            case State.Idle_Do: {
                    if (HasOccurred == true) {
                        if (Effect != null) {
                            for (int i = 0; i < Effect.Length; i++) {
                                if (Effect[i]) {
                                    Animator A = Effect[i].GetComponent<Animator>();
                                    if (A) {
                                        A.SetBool("Start", true);
                                    }
                                    AudioSource AS = Effect[i].GetComponent<AudioSource>();
                                    // There is no isPlaying check, so each effect's source starts
                                    // a new random clip even if one is still sounding.
                                    if (AS && Audio.Length > 0) {
                                        AS.PlayOneShot(Audio[Random.Range(0, Audio.Length)]);

                                    }
                                }
                            }
                        }
                        HasOccurred = false;
                        CurrentState = State.Run_Entry;
                    }
                }
                break;

            case State.Run_Entry: {
                    if (Effect != null) {
                        for (int i = 0; i < Effect.Length; i++) {
                            if (Effect[i]) {
                                Animator A = Effect[i].GetComponent<Animator>();
                                if (A) {
                                    // Clearing Start the frame after setting it makes it a
                                    // one-frame pulse.
                                    A.SetBool("Start", false);
                                }
                            }
                        }
                    }
                    CurrentState = State.Run_Do;
                }
                break;

            case State.Run_Do: {
                    if (Effect != null) {
                        for (int i = 0; i < Effect.Length; i++) {
                            if (Effect[i]) {
                                // Any effect whose animator is back in its idle state returns
                                // the handler to idle.
                                Animator A = Effect[i].GetComponent<Animator>();
                                if (A) {
                                    AnimatorStateInfo I = A.GetCurrentAnimatorStateInfo(0);
                                    if (I.IsName(IdleAnimationName)) {
                                        CurrentState = State.Idle_Entry;
                                    }
                                }
                            }
                        }
                    }
                }
                break;
        }
    }
    void OnTriggerEnter(Collider C) {
        // Only non-trigger colliders count; a flag raised while an effect runs is kept and handled
        // once idle returns.
        if (C.gameObject.tag == ObjectToCollideWithTag && C.isTrigger == false) {
            HasOccurred = true;
        }
    }
}
