/*
 * Plays one shared collision effect when this object hits an obstacle, using a four-state machine
 * that advances once per frame. OnCollisionEnter moves the effect to the average contact point and
 * raises a flag. Idle_Do consumes the flag by setting the Animator's Start parameter and playing a
 * random clip if the source is silent. Run_Entry clears Start on the next frame, and Run_Do waits
 * until the animator reports Collision_Idle before returning to idle. A flag raised while the
 * effect runs stays set and fires once idle is reached.
 */
using UnityEngine;

public class CollisionEffectHandler : MonoBehaviour {

    public GameObject CollisionEffect;
    public AudioClip[] CollisionAudio;

    /// <summary>
    /// Each Entry state lasts a single frame before its Do state.
    /// </summary>
    enum State { Idle_Entry, Idle_Do, Run_Entry, Run_Do };
    bool HasCollisionOccurred = false;
    State CurrentState = State.Idle_Entry;
    /// <summary>
    /// The last obstacle hit; further contacts with that same object are ignored until a different
    /// obstacle is hit.
    /// </summary>
    GameObject PreviousObstacle;

    void Update() {
        switch (CurrentState) {
            case State.Idle_Entry: {
                    CurrentState = State.Idle_Do;
                }
                break;

            case State.Idle_Do: {
                    if (HasCollisionOccurred == true) {
                        if (CollisionEffect) {
                            Animator A = CollisionEffect.GetComponent<Animator>();
                            if (A) {
                                A.SetBool("Start", true);
                            }
                            AudioSource AS = CollisionEffect.GetComponent<AudioSource>();
                            // The clip is skipped while the source is still playing, so sounds do
                            // not overlap.
                            if (AS && AS.isPlaying == false && CollisionAudio.Length > 0) {
                                AS.PlayOneShot(CollisionAudio[Random.Range(0, CollisionAudio.Length)]);

                            }
                        }
                        HasCollisionOccurred = false;
                        CurrentState = State.Run_Entry;
                    }
                }
                break;

            case State.Run_Entry: {
                    if (CollisionEffect) {
                        Animator A = CollisionEffect.GetComponent<Animator>();
                        if (A) {
                            // Clearing Start one frame after setting it turns the parameter into a
                            // one-frame pulse.
                            A.SetBool("Start", false);
                        }
                    }
                    CurrentState = State.Run_Do;
                }
                break;

            case State.Run_Do:{
                    if (CollisionEffect) {
                        Animator A = CollisionEffect.GetComponent<Animator>();
                        if (A) {
                            AnimatorStateInfo I = A.GetCurrentAnimatorStateInfo(0);
                            if (I.IsName("Collision_Idle")) {
                                CurrentState = State.Idle_Entry;
                            }
                        }
                    }
                }
                break;
        }
    }
    void OnCollisionEnter(Collision C) {
        if (C.collider.gameObject.tag == "Obstacle") {
            if (PreviousObstacle != C.collider.gameObject) {
                PreviousObstacle = C.collider.gameObject;
                HasCollisionOccurred = true;
                if (CollisionEffect) {
                    Vector3 CollisionPosition = Vector3.zero;
                    for (int i = 0; i < C.contacts.Length; i++) {
                        CollisionPosition += C.contacts[i].point;
                    }
                    // Average of all contact points: contacts at (0,0,0) and (2,0,0) give (1,0,0).
                    Vector3 AveragePosition = CollisionPosition / C.contacts.Length;
                    CollisionEffect.transform.position = AveragePosition;
                }
            }
        }
    }
}
