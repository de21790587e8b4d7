/*
 * Decides what a collision between the protagonist and an obstacle means. If the obstacle's centre
 * lies clear of either side of the protagonist's solid box, it is a side hit. The obstacle is
 * loosened, Main is told once per obstacle, a reward coin object is shown, and a counter raises
 * achievement flags. Any other hit, or any hit on an obstacle with SideHitProhibited, is a crash:
 * explosion forces near the contact push the bodies, and Main's crash handler runs. Repeat
 * contacts with the same obstacle are ignored.
 */
using UnityEngine;

public class DeathDetection : MonoBehaviour {
    Main M;
    GameObject CurrentCollider;
    public GameObject SideHitRewardedCoin;
    public float MinForce = 150;
    public float MaxForce = 50;
    public int SideHitCounter = 0;
    Rigidbody RB;
    /// <summary>
    /// Not serialized, so it starts true on every new instance whatever the scene data holds.
    /// </summary>
    [System.NonSerialized]
    public bool EnableExplosionOnProtagonist = true;
    /// <summary>
    /// Set on exactly the 1st, 10th and 50th side hit.
    /// </summary>
    public bool[] AchievementsHitCar = new bool[3];
    /// <summary>
    /// The first non-trigger box collider on this object or its children; its width decides side
    /// hits.
    /// </summary>
    BoxCollider BC = null;

    void Start() {
        GameObject GO = GameObject.Find("Main");
        if (GO) {
            M = GO.GetComponent<Main>();
        }
        RB = GetComponent<Rigidbody>();
        BoxCollider[] BCs = GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < BCs.Length; i++) {
            if (BCs[i].isTrigger == false) {
                BC = BCs[i];
                break;
            }
        }
    }
    /// <summary>
    /// The last obstacle processed; back-to-back contacts with the same one do nothing.
    /// </summary>
    private GameObject PreviousVehicle = null;
    void OnCollisionEnter(Collision C) {
        if (C.collider.gameObject.tag == "Obstacle") {

            if (PreviousVehicle != C.collider.gameObject) {
                PreviousVehicle = C.collider.gameObject;

                Debug.Log("Portagonist collides with " + C.collider.gameObject.name);

                Vector3 CollisionPosition = Vector3.zero;
                for (int i = 0; i < C.contacts.Length; i++) {
                    CollisionPosition += C.contacts[i].point;
                }
                Vector3 AveragePosition = CollisionPosition / C.contacts.Length;

                SideHitProhibited SHP = C.collider.gameObject.GetComponent<SideHitProhibited>();
                bool IsBeside = false;
                if (BC) {
                    // Half the box width in world x: a size of 2 and a local scale of 1.5 give
                    // 1.5.
                    float HalfWidth = BC.size.x * BC.gameObject.transform.localScale.x / 2;
                    // With the protagonist at x 0 and a half width of 1.5, an obstacle at x 2 is
                    // beside it, and one at x 1 is not.
                    IsBeside = ((transform.position.x + HalfWidth < C.transform.position.x) || (transform.position.x - HalfWidth > C.transform.position.x));
                }
                if (!IsBeside || SHP != null) {
                    bool IsInvincible = false;
                    if (M) {
                        IsInvincible = M.IsProtagonistInvincible;
                    }
                    // While invincible, the protagonist keeps its rotation constraints and the
                    // obstacle gets an extra push up and forward.
                    if (IsInvincible) {
                        C.rigidbody.AddForce(new Vector3(0, 2000, 2000));
                    } else {
                        UnfreezeRotation(gameObject);
                    }
                    UnfreezeRotation(C.collider.gameObject);

                    float Force = Random.Range(MinForce, MaxForce);
                    Vector3 Position = AveragePosition;
                    // Shifting the explosion centre one unit to a random side gives the push a
                    // sideways part.
                    Position.x += ((Random.Range(-1.0f, 1.0f) > 0) ? 1.0f : -1.0f);
                    float Radius = 4.0f;
                    float UpwardsModifier = 5.0f;
                    C.rigidbody.AddExplosionForce(Force, Position, Radius, UpwardsModifier);
                    if (EnableExplosionOnProtagonist) {
                        if (RB) {
                            RB.AddExplosionForce(Force, Position, Radius, UpwardsModifier);
                        }
                    }

                    if (M) {
                        M.OnProtagonistCollision();
                    }
                } else {
                    UnfreezeRotation(C.collider.gameObject);
                    // CurrentCollider changes only on side hits, so Main hears about each side-hit
                    // obstacle once.
                    if (CurrentCollider != C.collider.gameObject) {

                        if (M) {
                            M.ProtagonistMadeSideHit();
                        }

                        CurrentCollider = C.collider.gameObject;
                    }

                    if (SideHitRewardedCoin) {
                        SideHitRewardedCoin.SetActive(true);
                    }

                    SideHitCounter++;
                    // Only these exact counts set flags; Reset clears the counter but leaves the
                    // flags as they are.
                    switch (SideHitCounter) {
                        case 1: AchievementsHitCar[0] = true; break;
                        case 10: AchievementsHitCar[1] = true; break;
                        case 50: AchievementsHitCar[2] = true; break;
                    }
                }
            }
        }
    }
    void UnfreezeRotation(GameObject GO) {
        Rigidbody RB = GO.GetComponent<Rigidbody>();
        if (RB) {
            RB.constraints = RigidbodyConstraints.None;
        }
    }
    public void Reset() {
        SideHitCounter = 0;
    }
}
