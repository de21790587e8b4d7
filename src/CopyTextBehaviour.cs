/*
 * Copies the Source text into this object's Text component every frame, so it tracks any change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyTextBehaviour : MonoBehaviour {

    public Text Source;
    Text Destination;

    void Start() {
        Destination = GetComponent<Text>();
    }

    void Update() {
        if (Destination) {
            Destination.text = Source.text;
        }
    }
}
