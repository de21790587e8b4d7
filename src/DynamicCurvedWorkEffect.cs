/*
 * Slowly varies the curved-world bend written into the environment's materials. A state machine
 * idles for a random time, then picks a target from Curves and blends to it linearly over a random
 * transition time. Each frame of the blend, the curvature goes into every banked material and the
 * parallax backgrounds are rescaled. Each transition also randomly shows or hides the ground
 * pusher's ceiling and picks its model. Reset refills the material bank, restores the first curve
 * and restarts idling; Disable freezes the cycle and stops the backgrounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicCurvedWorkEffect : MonoBehaviour {

    /// <summary>
    /// Entry states set targets and timers within a single frame; Do states advance them with
    /// deltaTime.
    /// </summary>
    enum State { Idle_Entry, Idle_Do, Transition_Entry, Transition_Do };
    State CurrentState = State.Idle_Entry;
    public Vector3 MinCurvingFactor = new Vector3(-0.001f, 0, -0.001f);
    public Vector3 MaxCurvingFactor = new Vector3(0.001f, 0, 0.001f);
    Vector3 DesiredCurvingFactor = new Vector3(), CurrentCurvingFactor = new Vector3(), StartCurvingFactor = new Vector3(), CurvingFactorDisplacement = new Vector3();
    public float MinIdleDuration = 10.0f, MaxIdleDuration = 30.0f;
    public float MinTransitionDuration = 3.0f, MaxTransitionDuration = 6;
    float DesiredDuration, CurrentDuration;

    public Vector2 DesiredBackgroundSpeed = new Vector2(0.1f, 0.1f);
    public GameObject[] Backgrounds;
    public GameObject GroundPusher;
    public float[] Curves;

    /// <summary>
    /// Update returns at once while this is false; only Disable clears it.
    /// </summary>
    bool IsEnabled = true;
    MaterialsBank CurvedWorldMaterialsBank = new MaterialsBank();

    void Update() {
        if (IsEnabled == false) {
            return;
        }

        switch (CurrentState) {
            case State.Idle_Entry: {
                    DesiredDuration = Random.Range(MinIdleDuration, MaxIdleDuration);
                    CurrentDuration = 0;
                    CurrentState = State.Idle_Do;
                }
                break;

            case State.Idle_Do: {
                    CurrentDuration += Time.deltaTime;
                    if (CurrentDuration >= DesiredDuration) {
                        CurrentState = State.Transition_Entry;
                    }
                }
                break;

            case State.Transition_Entry: {
                    // Needs at least one entry in Curves.
                    int CurveIndex = Random.Range(0, Curves.Length);
                    DesiredCurvingFactor.x = Curves[CurveIndex];

                    // Where the x target sits within the x range, from 0 at the minimum to 1 at
                    // the maximum; with the default limits, x 0 gives 0.5.
                    float NormalizedCurvingFactor = (DesiredCurvingFactor.x - MinCurvingFactor.x) / (MaxCurvingFactor.x - MinCurvingFactor.x);

                    // y is drawn independently within its range, so with the default equal limits
                    // it stays 0.
                    DesiredCurvingFactor.y = MinCurvingFactor.y + (MaxCurvingFactor.y - MinCurvingFactor.y) * Random.Range(0.0f, 1.0f);
                    // z follows x in proportion: with the defaults, x 0 gives z 0 and x 0.001
                    // gives z 0.001.
                    DesiredCurvingFactor.z = MinCurvingFactor.z + (MaxCurvingFactor.z - MinCurvingFactor.z) * NormalizedCurvingFactor;

                    // The displacement is measured from the current value, so a new blend starts
                    // where the last one stopped.
                    CurvingFactorDisplacement = DesiredCurvingFactor - CurrentCurvingFactor;
                    StartCurvingFactor = CurrentCurvingFactor;
                    DesiredDuration = Random.Range(MinTransitionDuration, MaxTransitionDuration);
                    CurrentDuration = 0;
                    CurrentState = State.Transition_Do;

                    if (GroundPusher) {
                        CeilingHandler CH = GroundPusher.GetComponent<CeilingHandler>();
                        if (CH) {
                            // Integer Random.Range excludes its upper bound, so the ceiling shows
                            // on a fair coin flip and the index covers every model.
                            CH.IsCeilingVisible = (Random.Range(0, 2) == 1);
                            CH.CeilingModelIndex = Random.Range(0, CH.GetCeilingModelsCount());
                        }
                    }
                }
                break;

            case State.Transition_Do: {
                    CurrentDuration += Time.deltaTime;
                    // Starting at 0 with a target of 0.001 and a 4 s duration, x is 0.00025 after
                    // 1 s.
                    CurrentCurvingFactor = StartCurvingFactor + CurvingFactorDisplacement * CurrentDuration / DesiredDuration;
                    if (CurrentDuration >= DesiredDuration) {
                        // Snaps to the exact target, removing any overshoot from the last frame's
                        // step.
                        CurrentCurvingFactor = DesiredCurvingFactor;
                        CurrentState = State.Idle_Entry;
                    }
                    SetCurving(CurrentCurvingFactor);

                    Vector2 UpdatedBackgroundSpeed = Vector2.one;
                    UpdatedBackgroundSpeed.x = DesiredBackgroundSpeed.x * CurrentCurvingFactor.x / (MaxCurvingFactor.x - MinCurvingFactor.x);
                    // Equal y limits, as by default, leave no range to scale by, so the skies keep
                    // still.
                    float CurvingRangeY = MaxCurvingFactor.y - MinCurvingFactor.y;
                    UpdatedBackgroundSpeed.y = CurvingRangeY != 0 ? DesiredBackgroundSpeed.y * CurrentCurvingFactor.y / CurvingRangeY : 0;
                    SetBackgroundSpeed(UpdatedBackgroundSpeed);
                }
                break;
        }
    }
    public MaterialsBank GetCurvedWorldMaterialsBank() {
        return CurvedWorldMaterialsBank;
    }
    /// <summary>
    /// Puts x at the first curve, y at 0 and z in proportion to x as in a transition, then applies
    /// the result at once.
    /// </summary>
    void ResetCurrentCurvingFactor() {
        if (Curves.Length > 0) {
            CurrentCurvingFactor.x = Curves[0];
            float NormalizedCurvingFactor = (CurrentCurvingFactor.x - MinCurvingFactor.x) / (MaxCurvingFactor.x - MinCurvingFactor.x);
            CurrentCurvingFactor.y = 0;
            CurrentCurvingFactor.z = MinCurvingFactor.z + (MaxCurvingFactor.z - MinCurvingFactor.z) * NormalizedCurvingFactor;
            SetCurving(CurrentCurvingFactor);
        }
    }
    public void Reset() {
        for (int i = 0; i < Backgrounds.Length; i++) {
            ParallaxEffect PE = Backgrounds[i].GetComponent<ParallaxEffect>();
            if (PE) {
                PE.Reset();
            }
        }

        // Runs before ResetCurrentCurvingFactor, which writes into whatever materials the bank
        // holds at that point.
        CurvedWorldMaterialsBank.GetAllMaterialsForEnvironment();
        ResetCurrentCurvingFactor();
        CurrentState = State.Idle_Entry;
    }
    void OnApplicationQuit() {
        // Flattens every banked material when the application quits.
        SetCurving(Vector3.zero);
    }
    void SetBackgroundSpeed(Vector2 Speed) {
        for (int i = 0; i < Backgrounds.Length; i++) {
            ParallaxEffect PE = Backgrounds[i].GetComponent<ParallaxEffect>();
            if (PE) {
                // Each background's horizontal parallax speed takes the y part of the given speed.
                PE.Speed.x = Speed.y;
            }
        }
    }
    public void Enable() {
        IsEnabled = true;
    }
    public void Disable() {
        IsEnabled = false;
        SetBackgroundSpeed(new Vector2(0, 0));
    }
    /// <summary>
    /// Writes the three curvature components as shader floats on each non-null banked material.
    /// </summary>
    void SetCurving(Vector3 Factor) {
        List<Material> Materials = CurvedWorldMaterialsBank.GetMaterials();
        for (int i = 0; i < Materials.Count; i++) {
            if (Materials[i]) {
                Materials[i].SetFloat("_CurvatureX", Factor.x);
                Materials[i].SetFloat("_CurvatureY", Factor.y);
                Materials[i].SetFloat("_CurvatureZ", Factor.z);
            }
        }
    }
}
