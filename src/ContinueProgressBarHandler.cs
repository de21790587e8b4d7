/*
 * When OnAnimationFinish is called, it asks the scene's Main component to go to the recap screen.
 */
using UnityEngine;

public class ContinueProgressBarHandler : MonoBehaviour {

    Main M;

    void Start() {
        GameObject GO = GameObject.Find("Main");
        M = GO.GetComponent<Main>();
    }

    public void OnAnimationFinish() {
        if (M) {
            M.GoToRecapScreen();
        }
    }
}
