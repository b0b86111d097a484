using UnityEngine;

// What an enemy's attack animation does in the Unity scene: its hitbox is on while the attacking state plays.
// It stands before the controller on the enemy, so the hitbox is off for the frame in which the controller starts the state again, and each attack touches anew.
public class attack_hitbox : MonoBehaviour {
    public string attacking_state;

    void Update() {
        GetComponent<CircleCollider2D>().enabled = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(attacking_state);
    }
}
