/*
 * At start, spawns Count random prefabs along z ahead of the protagonist. Each one sits a random
 * gap beyond the previous one, offset at random inside the MinPosition–MaxPosition box. Any
 * rigidbody on a spawned object is set moving along +z at Speed.
 */
using UnityEngine;

public class DecorationGenerator : MonoBehaviour {

    public GameObject[] Prefabs;
    public int Count = 30;
    public float MinDistanceBetweenObjects = 10;
    public float MaxDistanceBetweenObjects = 100;
    public Vector3 MinPosition;
    public Vector3 MaxPosition;
    public float Speed;
    public GameObject Protagonist;

    void Start() {
        float CurrentZ = 0;
        if (Protagonist) {
            CurrentZ = Protagonist.transform.position.z;
        }

        for (int i = 0; i < Count; i++) {
            // Starting at z 0, gaps of 20 and then 35 place objects near z 20 and z 55, plus their
            // random z offsets.
            CurrentZ += Random.Range(MinDistanceBetweenObjects, MaxDistanceBetweenObjects);
            int Index = Random.Range(0, Prefabs.Length);
            Vector3 Position = new Vector3(Random.Range(MinPosition.x, MaxPosition.x), Random.Range(MinPosition.y, MaxPosition.y), Random.Range(MinPosition.z, MaxPosition.z) + CurrentZ);
            GameObject GO = Instantiate(Prefabs[Index], Position, Prefabs[Index].transform.rotation);
            if (GO) {
                Rigidbody RB = GO.GetComponent<Rigidbody>();
                if (RB) {
                    Vector3 Direction = new Vector3(0, 0, 1);
                    RB.velocity = Direction * Speed;
                }
            }
        }
    }
}
