/*
 * Shows this mesh only while its z lies from the main camera's z up to DistanceFromCamera ahead of
 * it.
 */
using UnityEngine;

public class CullingHandler : MonoBehaviour {

    /// <summary>
    /// Taken from Camera.main once and shared by every instance.
    /// </summary>
    static Camera C = null;
    static Transform CameraTransform;
    public float DistanceFromCamera = 150;

    MeshRenderer MR;

    void Start() {
        if (C == null) {
            C = Camera.main;
            CameraTransform = C.transform;
        }

        MR = GetComponent<MeshRenderer>();
    }

    void Update() {
        float Distance = transform.position.z - CameraTransform.position.z;
        // With the camera at z 10: an object at z 170 (distance 160) is hidden, and one at z 5
        // (distance -5) is hidden too.
        MR.enabled = (Distance >= 0) && (Distance <= DistanceFromCamera);
    }
}
