using UnityEngine;

public class moving_sky_on_menu : MonoBehaviour {
    [SerializeField] private float objectSpeed;
    private float reset_pos = -36.87986f;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        this.transform.Translate(Vector3.left * (objectSpeed * Time.deltaTime));
        if (transform.localPosition.x <= reset_pos) {
            Vector3 temp = new Vector3(36.5f, transform.position.y, transform.position.z);
            transform.position = temp;
        }

    }
}
