using UnityEngine;

public class player_controller : MonoBehaviour {
    public float move;                                                  //-1, 0 or 1, set by the on-screen arrows
    public bool using_the_arrow_keys;
    public float speed;
    public int life;
    public int life_from_flame;                                         //the life a life flame gives back
    public bool dead;
    private CircleCollider2D circle_collider;                          //the player's attack hitbox

    // Start is called before the first frame update
    void Start() {
        circle_collider = GetComponent<CircleCollider2D>();
    }

    // Update is called once per frame
    void Update() {
        transform.Translate(Vector3.right * (move * speed * Time.deltaTime));
    }

    public void take_damage(int damage) {
        life -= damage;
        if (life <= 0) {
            dead = true;
            Destroy(gameObject, 1f);                                    //its life and battery bars go with it
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.GetComponent<life_increaser>() != null && !circle_collider.enabled) {
            life += life_from_flame;
        }
    }
}
