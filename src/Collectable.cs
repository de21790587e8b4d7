/*
 * A pickup that applies its effect when the player's solid collider touches it. The trigger
 * callback only raises a flag and moves the object to the world origin. On the next Update the
 * flag is consumed once: the effect is applied through the scene's Main component, and any
 * Follower is stopped.
 */
using UnityEngine;

public class Collectable : MonoBehaviour {

    public enum Type { Coin = 0, Invincible = 1, Magnet = 2 };

    /// <summary>
    /// Shared by all collectables, so the "Main" lookup runs only until one instance finds it.
    /// </summary>
    static Main M = null;
    bool HasCollided;
    public Type CollectableType;

    void Start() {
        if (!M) {
            GameObject MainGO = GameObject.Find("Main");
            if (MainGO) {
                M = MainGO.GetComponent<Main>();
            }
        }
    }

    void Update() {
        if (HasCollided) {
            HasCollided = false;

            if (M) {
                switch (CollectableType) {
                    case Type.Coin: M.IncrementCurrentCollectedCoins(); break;
                    case Type.Invincible: M.EnableProtagonistInvinciblity(M.InvincibleDurationUponCollectingItem); break;
                    case Type.Magnet: M.EnableProtagonistMagnetizeAbility(M.MagnetizeDurationUponCollectingItem); break;
                }
            }

            Follower F = GetComponent<Follower>();
            if (F) {
                F.enabled = false;
            }
        }
    }
    void OnTriggerEnter(Collider C) {
        // Only non-trigger player colliders count, so trigger volumes on the player do not
        // collect.
        if (C.gameObject.tag == "Player" && C.isTrigger == false) {
            HasCollided = true;
            gameObject.transform.position = Vector3.zero;
        }
    }
}
