/*
 * Records each child's local position at start. If a Collectable prefab is set, it replaces every
 * child with an instance of that prefab at the same pose and under the same parent. Reset moves
 * the children back to the recorded positions by child index.
 */
using UnityEngine;

public class CollectableGroupHandler : MonoBehaviour {

    Vector3[] InitialPositions;
    public GameObject Collectable;

    void Start() {
        InitialPositions = new Vector3[transform.childCount];
        GameObject[] GOs = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++) {
            InitialPositions[i] = transform.GetChild(i).localPosition;
            GOs[i] = transform.GetChild(i).gameObject;
        }

        if (Collectable) {
            foreach (GameObject GO in GOs) {
                GameObject CollectableGO = Instantiate(Collectable, GO.transform.position, GO.transform.rotation);
                CollectableGO.transform.parent = GO.transform.parent;
                // Destroying at once keeps the order: children [A,B] become [B,A'], then [A',B'],
                // so index i still matches InitialPositions[i].
                GameObject.DestroyImmediate(GO);
            }
        }
    }

    public void Reset() {
        if (InitialPositions != null) {
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).localPosition = InitialPositions[i];
            }
        }
    }
}
