/*
 * Drives the game from typed commands. Begin must come first: it hooks the log and quit events,
 * registers the two scene builders from Scenes, asks for scene 1 and steps two frames, and the
 * load builds that scene in the first of them. After that, each Run turns one command into an
 * arrow press, an attack, a GameManager call or a wait, steps frames and returns status(). hear
 * collects logged sound and ad lines between replies, and status() empties them, so each reply
 * lists only what happened since the previous one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

// The host's part: starts the game scene, runs frames, turns typed commands into the player's input and button clicks, and tells what the game shows.
public static class Game {
    public const string usage = "usage: right | left | release | attack STATE | wait SECONDS | pause | resume | replay | menu | quit";
    public static bool quit;
    static readonly List<string> sounds = new List<string>();
    static bool ad_shown;
    static IPointerUpHandler pressed;

    public static string Begin() {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Removing before adding keeps a second Begin from subscribing twice, which would report
        // every sound twice.
        Application.logMessageReceived -= hear;
        Application.logMessageReceived += hear;
        Application.quitting -= quitting;
        Application.quitting += quitting;
        SceneManager.scenes = new Action[] { Scenes.menu, Scenes.game };
        Time.timeScale = 1f;
        quit = false;
        pressed = null;
        // This only asks for the load; it happens at the end of the next frame that run steps.
        SceneManager.LoadScene(1);
        run(0f);
        // Sounds from the loading frames are dropped, so the first report lists none.
        sounds.Clear();
        return status();
    }

    public static string Run(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The menu scene has no GameManager, so manager is null there and the manager commands
        // below only step frames.
        GameObject manager_object = GameObject.FindGameObjectWithTag("GameManager");
        GameManager manager = manager_object == null ? null : manager_object.GetComponent<GameManager>();
        float seconds = 0f;
        switch (words.FirstOrDefault()) {
            case "right": press(Scenes.right_arrow); break;
            case "left": press(Scenes.left_arrow); break;
            case "release": pressed?.OnPointerUp(new PointerEventData()); break;
            // attack steps its own frames, so it returns at once instead of reaching run below.
            case "attack" when words.Length == 2: attack(words[1]); return status();
            // A missing or unreadable number fails this case and falls to default, so "wait" alone
            // gives the usage line.
            case "wait" when words.Length == 2 && float.TryParse(words[1], out seconds): break;
            case "pause": manager?.pause(); break;
            case "resume": manager?.resume(); break;
            case "replay": manager?.replay(); break;
            case "menu": manager?.backtomenu(); break;
            case "quit": manager?.QuitGame(); break;
            // Anything else, an empty line included, steps no frames.
            default: return usage;
        }
        run(seconds);
        return status();
    }

    //frames of 1/60 s; two at least, so that a loaded scene has started before the next command
    static void run(float seconds) {
        // For example, wait 1 gives 1 / (1/60) = 60 frames, wait 0.01 rounds 0.6 to 1 and is
        // raised to 2, and a negative wait also gives 2.
        for (int i = Math.Max(2, (int)Math.Round(seconds / Settings.frame)); i > 0; i--) {
            Engine.Step(Settings.frame);
        }
    }

    static void press<T>(T arrow) where T : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
        // T is bound to MonoBehaviour, so this uses Unity's null, and an arrow destroyed with its
        // old scene counts as missing.
        if (arrow == null) return;
        arrow.OnPointerDown(new PointerEventData());
        // Only the last arrow is remembered, so after "right" then "left" a release lifts only the
        // left one.
        pressed = arrow;
    }

    //as the player's attack animation does: it plays the state and its hitbox is on for a moment
    static void attack(string state) {
        // Unity's null: after the player is destroyed, nothing is played.
        if (Scenes.player == null) return;
        Scenes.player.GetComponent<Animator>().Play(state);
        CircleCollider2D hitbox = Scenes.player.GetComponent<CircleCollider2D>();
        hitbox.enabled = true;
        // hitbox_time of 0.1 s rounds to 6 frames with the hitbox on.
        run(Settings.hitbox_time);
        hitbox.enabled = false;
        // Two more frames let the scripts run once with the hitbox off before the report.
        run(0f);
    }

    static void hear(string message) {
        if (message == null) return;
        // "sound: " is 7 characters, so Substring(7) keeps the clip name.
        if (message.StartsWith("sound: ")) sounds.Add(message.Substring(7));
        if (message.StartsWith("ad: ")) ad_shown = true;
    }

    /// <summary>
    /// Program's loop reads quit and stops asking for lines.
    /// </summary>
    static void quitting() => quit = true;

    static string status() {
        string line = $"t={Time.time:0.00}";
        GameObject manager_object = GameObject.FindGameObjectWithTag("GameManager");
        // With no active GameManager in the scene, the report treats the scene as the menu.
        if (manager_object == null) {
            line += $" scene=menu sky x={Scenes.sky.position.x:0.00}";
        } else {
            GameManager manager = manager_object.GetComponent<GameManager>();
            // The player object is destroyed one second after death, and from then on the report
            // says player gone.
            line += " scene=game " + (Scenes.player == null ? "player gone" : $"player x={Scenes.player.transform.position.x:0.00} life={Scenes.player.GetComponent<player_controller>().life}");
            line += $" camera x={Scenes.camera.position.x:0.00} enemies={manager.enemy_number_on_screen} [";
            line += string.Join(", ", GameObject.FindGameObjectsWithTag("Enemy").Select(e => $"{e.name} x={e.transform.position.x:0.00}")) + "]";
            // A score whose Text is disabled is reported as hidden, not as its last text.
            line += $" score={(manager.updating_score.enabled ? manager.updating_score.text : "hidden")} high_score={manager.high_score_text.text}";
            line += $" game_over={(manager.replay_button.activeSelf ? "shown" : "hidden")} pause_menu={(manager.Pause_menu.activeSelf ? "shown" : "hidden")}";
        }
        // Equal names are counted, in order of first appearance: hit, hit, step gives "hit x2,
        // step".
        line += " sounds: " + (sounds.Count == 0 ? "none" : string.Join(", ", sounds.GroupBy(s => s).Select(s => s.Count() > 1 ? $"{s.Key} x{s.Count()}" : s.Key)));
        if (ad_shown) line += " video ad shown";
        sounds.Clear();
        ad_shown = false;
        return line;
    }
}
