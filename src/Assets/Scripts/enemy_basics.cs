using UnityEngine;

public class enemy_basics : MonoBehaviour {
    protected bool facingRight = true;                                 //the enemy looks to the right until it is flipped

    //turns the enemy round, mirroring it with its children
    protected void Flip() {
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }
}
