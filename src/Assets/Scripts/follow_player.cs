/*
 * Makes this object follow a target's x position every frame while keeping its own y and z. While
 * the target is between two limit transforms, this object eases toward the target's x. Once the
 * target passes either limit, it eases toward a fixed x set for that side.
 */
using UnityEngine;

public class follow_player : MonoBehaviour {
    public Transform target;
    /// <summary>
    /// The same velocity is passed by ref to every SmoothDamp call, so switching between cases
    /// keeps the motion continuous.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    public float smoothtime = 0.15f;
    public Transform left_limit;
    public float left_limit_camera;
    public Transform right_limit;
    public float right_limit_camera;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (target != null) {
            Vector3 target_pos = new Vector3(target.position.x, this.transform.position.y, this.transform.position.z);
            // Bounds are inclusive. Only target is checked for null, so both limit transforms must
            // be assigned.
            if (target.position.x >= left_limit.position.x && target.position.x <= right_limit.position.x) {
                this.transform.position = Vector3.SmoothDamp(this.transform.position, target_pos, ref velocity, smoothtime);
            } else if (target.position.x < left_limit.position.x) {
                // For example, with the left limit at x=0 and the target at x=-3, this object
                // eases to left_limit_camera rather than to -3.
                Vector3 target_pos_new = new Vector3(left_limit_camera, this.transform.position.y, this.transform.position.z);
                this.transform.position = Vector3.SmoothDamp(this.transform.position, target_pos_new, ref velocity, smoothtime);
            } else if (target.position.x > right_limit.position.x) {
                Vector3 target_pos_new = new Vector3(right_limit_camera, this.transform.position.y, this.transform.position.z);
                this.transform.position = Vector3.SmoothDamp(this.transform.position, target_pos_new, ref velocity, smoothtime);
            }
        }

    }
}
