/*
 * Runs the round's score, enemy-count throttling, game-over screen and button actions. Enemy
 * controllers report kills through ScoreUpdate and enemies_on_screen. Each frame, Update mirrors
 * the score into the UI and the "Highscore" PlayerPrefs key, then switches the Spawner object on
 * or off from the enemy count. It shows the end-of-round widgets once both the life and battery
 * transforms are gone. The replay, menu, quit, pause and resume methods are button handlers, and
 * replay may start a coroutine that waits for the "video" ad placement and shows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Monetization;

public class GameManager : MonoBehaviour {
    public Text updating_score;
    public GameObject score_title;
    public GameObject just_score;
    public Text just_score_text;
    public GameObject high_score_title;
    public GameObject high_score;
    public Text high_score_text;
    public GameObject replay_button;
    public GameObject menu_button;
    public GameObject quit_button;
    public Transform life;
    public Transform battery;
    public GameObject Spawner;
    public int score;
    public int enemy_number_on_screen;
    /// <summary>
    /// Set when Update turns the spawner off, so that on reactivation the Spawner component's
    /// coroutine_started flag is cleared only once, not every frame.
    /// </summary>
    public bool spawner_deactivated;
    public GameObject Pause_menu;
    public AudioSource AudioSource;
    public AudioClip pressed_sound;
    public GameObject deactivate_at_pause_1;
    public GameObject deactivate_at_pause_2;
    public GameObject deactivate_at_pause_3;
    public GameObject deactivate_at_pause_4;
    public GameObject deactivate_at_pause_5;
    public GameObject deactivate_at_pause_6;
    public GameObject deactivate_at_pause_7;
    public GameObject deactivate_at_pause_8;
    public GameObject deactivate_at_pause_9;
    private int to_ad_or_not_to_ad;
    /// <summary>
    /// Set before the ad coroutine starts; while true, replay skips the ad branch and reloads the
    /// scene.
    /// </summary>
    public bool ad_played;
    string store_id = "YOUR_GAME_ID";

    string video_ad = "video";


    void Start() {
        ad_played = false;
        AudioSource = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
        score = 0;
        // Starts at 1; enemy controllers subtract one on death through enemies_on_screen(-1).
        enemy_number_on_screen = 1;
        spawner_deactivated = false;
        Monetization.Initialize(store_id, false);

    }

    // Update is called once per frame
    void Update() {
        Debug.Log("Enemies on screen : " + enemy_number_on_screen);
        high_score_text.text = PlayerPrefs.GetInt("Highscore", 0).ToString();
        just_score_text.text = score.ToString();
        updating_score.text = score.ToString();


        // The stored value only ever rises, so it keeps the best score across sessions.
        if (score > PlayerPrefs.GetInt("Highscore", 0)) {
            PlayerPrefs.SetInt("Highscore", score);
        }
        if (this.Spawner != null) {
            // The two thresholds form a gap: a count of 6 changes nothing. Rising 5→6 leaves the
            // spawner on and 7 turns it off; falling 7→6 leaves it off and 5 turns it back on.
            if (enemy_number_on_screen <= 5) {
                this.Spawner.SetActive(true);
                if (spawner_deactivated) {
                    GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>().coroutine_started = false;
                    spawner_deactivated = false;
                }
            } else if (enemy_number_on_screen > 6) {
                this.Spawner.SetActive(false);
                spawner_deactivated = true;
            }
        }
        // Unity's == treats destroyed objects as null, so this fires once both transforms have
        // been destroyed and then keeps reasserting the end screen every frame.
        if (life == null && battery == null) {
            updating_score.enabled = false;

            score_title.SetActive(true);
            just_score.SetActive(true);
            high_score_title.SetActive(true);
            high_score.SetActive(true);
            replay_button.SetActive(true);
            menu_button.SetActive(true);
            quit_button.SetActive(true);
        }

    }

    public void ScoreUpdate(int addscore) {
        score = score + addscore;
    }

    public void replay() {
        // Random.Range with ints excludes the upper bound, giving 1, 2 or 3, so two rolls in three
        // take the ad path when no ad has played yet.
        to_ad_or_not_to_ad = Random.Range(1, 4);
        if (to_ad_or_not_to_ad != 1 && !ad_played) {
            ad_played = true;

            // This branch does not reload the scene; a later replay press, with ad_played now
            // true, does.
            StartCoroutine(ShowAdWhenReady());
        } else {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            AudioSource.PlayOneShot(pressed_sound);
        }

    }

    public void QuitGame() {
        AudioSource.PlayOneShot(pressed_sound);
        Debug.Log("Quitedgame");
        Application.Quit();
    }

    public void backtomenu() {
        // Pause sets timeScale to 0, and the value is global, so it must be restored before
        // leaving or the menu would stay frozen.
        if (Time.timeScale == 0) {
            Time.timeScale = 1;
        }
        AudioSource.PlayOneShot(pressed_sound);
        // Loads the scene one slot before the current one in the build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void enemies_on_screen(int increase) {
        enemy_number_on_screen += increase;
    }

    public void pause() {

        deactivate_at_pause_1.SetActive(false);
        deactivate_at_pause_2.SetActive(false);
        deactivate_at_pause_3.SetActive(false);
        deactivate_at_pause_4.SetActive(false);
        deactivate_at_pause_5.SetActive(false);
        deactivate_at_pause_6.SetActive(false);
        deactivate_at_pause_7.SetActive(false);
        deactivate_at_pause_8.SetActive(false);
        deactivate_at_pause_9.SetActive(false);

        AudioSource.PlayOneShot(pressed_sound);
        Pause_menu.SetActive(true);
        // A zero timeScale makes Time.deltaTime zero, which halts movement scaled by it in the
        // enemy and sky scripts.
        Time.timeScale = 0f;
    }

    public void resume() {

        deactivate_at_pause_1.SetActive(true);
        deactivate_at_pause_2.SetActive(true);
        deactivate_at_pause_3.SetActive(true);
        deactivate_at_pause_4.SetActive(true);
        deactivate_at_pause_5.SetActive(true);
        deactivate_at_pause_6.SetActive(true);
        deactivate_at_pause_7.SetActive(true);
        deactivate_at_pause_8.SetActive(true);
        deactivate_at_pause_9.SetActive(true);

        Pause_menu.SetActive(false);
        Time.timeScale = 1f;
    }
    IEnumerator ShowAdWhenReady() {

        // Polls once per frame until the placement reports ready.
        while (!Monetization.IsReady(video_ad)) {
            yield return null;
        }

        // The as cast yields null when the content is another placement type, and then nothing is
        // shown.
        ShowAdPlacementContent ad = Monetization.GetPlacementContent(video_ad) as ShowAdPlacementContent;

        if (ad != null) {
            ad.Show();
        }
    }

}
