using UnityEngine;

public class Moving_sky : MonoBehaviour {
    [SerializeField] private float objectSpeed;
    private float reset_pos = -125.86f;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        this.transform.Translate(Vector3.left * (objectSpeed * Time.deltaTime));
        if (transform.localPosition.x <= reset_pos) {
            Vector3 temp = new Vector3(123.2f, transform.position.y, transform.position.z);
            transform.position = temp;
        }

    }
}
