/*
 * Keeps this pickup horizontally between two walls found by tag. It removes the pickup after at
 * most five seconds, or immediately when touched by the player while the player's circle collider
 * is disabled.
 */
using UnityEngine;

public class life_increaser : MonoBehaviour {
    public Transform player;               //my player
    public Transform left_wall;        //my left wall
    public Transform right_wall;       //my right wall
    private CircleCollider2D circle_collider_of_player;
    // Start is called before the first frame update
    void Start() {
        left_wall = GameObject.FindGameObjectWithTag("left_wall").GetComponent<Transform>();
        right_wall = GameObject.FindGameObjectWithTag("right_wall").GetComponent<Transform>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        circle_collider_of_player = player.GetComponent<CircleCollider2D>();
    }

    void Update() {

        // Clamps only x to the wall positions each frame and keeps y unchanged.
        if (this.transform.position.x > right_wall.position.x) {
            Vector2 new_position = new Vector2(right_wall.position.x, this.transform.position.y);
            this.transform.position = new_position;
        } else if (this.transform.position.x < left_wall.position.x) {
            Vector2 new_position = new Vector2(left_wall.position.x, this.transform.position.y);
            this.transform.position = new_position;
        }
        // Called on every frame. Since a delayed Destroy cannot be cancelled, the first call caps
        // the lifetime at about five seconds.
        Destroy(this.gameObject, 5f);

    }
    void OnTriggerEnter2D(Collider2D col) {
        // Matches by object name "player", not by tag.
        if (col.gameObject.name.Equals("player") && circle_collider_of_player.enabled != true) {
            Destroy(this.gameObject, 0f);
        }
    }
}
