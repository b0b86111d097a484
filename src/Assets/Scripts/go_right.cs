/*
 * Works as an on-screen hold button for the tagged player. Pressing sets player_controller.move to
 * 1 and flags arrow-key use, and releasing resets move to 0 and clears the flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class go_right : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Transform Player;

    // Start is called before the first frame update
    void Start() {
        // Runs once at start, so an object tagged "Player" with a player_controller must already
        // exist.
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update() {

    }
    public void OnPointerUp(PointerEventData eventData) {
        Player.GetComponent<player_controller>().move = 0f;
        Player.GetComponent<player_controller>().using_the_arrow_keys = false;
    }

    public void OnPointerDown(PointerEventData eventData) {
        Player.GetComponent<player_controller>().move = 1;
        Player.GetComponent<player_controller>().using_the_arrow_keys = true;
    }
}
