/*
 * Builds each scene from empty GameObjects when the engine loads it. menu gives a camera and a
 * moving sky; game adds the player, camera limits, walls, ground, five enemy prefabs, a spawner, a
 * first enemy, the arrows and a GameManager with its UI objects. Fields the scripts would get from
 * the inspector are filled from Settings, either directly or through set, which also reaches
 * private fields. The static fields hold the objects Game reads back, and each load overwrites
 * those its builder sets.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Unity's part: the game's two scenes, built in code from blank placeholder objects and wired as the scripts expect.
public static class Scenes {
    /// <summary>
    /// menu sets only camera and sky. After a load into the menu, player and the arrows still refer
    /// to the old scene's dead objects, which compare equal to null.
    /// </summary>
    public static Transform camera;
    public static Transform sky;
    public static GameObject player;
    public static go_left left_arrow;
    public static go_right right_arrow;

    //build index 0
    public static void menu() {
        // A load clears every object, so each scene builds its own camera.
        camera = main_camera();
        sky = place("sky", 0f, 3f).transform;
        set(sky.gameObject.AddComponent<moving_sky_on_menu>(), "objectSpeed", Settings.sky_speed);
    }

    //build index 1
    public static void game() {
        camera = main_camera();
        sky = place("sky", 0f, 3f).transform;
        set(sky.gameObject.AddComponent<Moving_sky>(), "objectSpeed", Settings.sky_speed);

        // Both the player and the enemies stand at body_y.
        player = place("player", 0f, Settings.body_y, tag: "Player");
        player.AddComponent<Animator>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        // This is the player's attack hitbox; it starts off, and only Game.attack turns it on for
        // a moment.
        trigger(player, Settings.player_hitbox).enabled = false;
        player_controller controller = player.AddComponent<player_controller>();
        controller.speed = Settings.player_speed;
        controller.life = Settings.player_life;
        controller.life_from_flame = Settings.life_from_flame;
        // As children of the player they move with it and go when it is destroyed; the GameManager
        // gets both below.
        GameObject life = place("life", -0.5f, 1.5f, player), battery = place("battery", 0.5f, 1.5f, player);
        // These two sit at the player's origin, each tagged with its own name, so they follow the
        // player.
        place("Player_pos", 0f, 0f, player, "Player_pos");
        place("Player_pos_for_enemy_2", 0f, 0f, player, "Player_pos_for_enemy_2");

        follow_player follow = camera.gameObject.AddComponent<follow_player>();
        follow.target = player.transform;
        // Each limit is both an object at that x and a number, from the same setting.
        follow.left_limit = place("left_limit", Settings.left_limit, 0f).transform;
        follow.left_limit_camera = Settings.left_limit;
        follow.right_limit = place("right_limit", Settings.right_limit, 0f).transform;
        follow.right_limit_camera = Settings.right_limit;

        place("left_wall", Settings.left_wall, Settings.body_y, tag: "left_wall");
        place("right_wall", Settings.right_wall, Settings.body_y, tag: "right_wall");
        // The ground's centre is at body_y - 2 = -4 and its height is 2, so its top is at -3. The
        // player's 2-high box centred at -2 also ends at -3.
        place("ground", 0f, Settings.body_y - 2f).AddComponent<BoxCollider2D>().size = new Vector2(200f, 2f);

        // Prefabs stay outside the scene until Instantiate copies them in.
        GameObject blood = Engine.Prefab("blood"), flame = Engine.Prefab("life_flame"), ball = Engine.Prefab("electric_ball");
        flame.tag = "life_flame";
        ball.tag = "electric_ball";
        flame.AddComponent<life_increaser>();
        // A trigger on the flame lets touching the player send OnTriggerEnter2D to both.
        trigger(flame, 0.5f);
        // Kinds 1 to 5 give the prefabs enemy_1 to enemy_5 and index the Settings arrays at kind -
        // 1.
        GameObject[] enemies = Enumerable.Range(1, 5).Select(kind => enemy(kind, blood, flame, ball)).ToArray();
        GameObject spawner = place("spawner", Settings.spawner_x, Settings.body_y, tag: "Spawner");
        Spawner spawning = spawner.AddComponent<Spawner>();
        spawning.enemies = enemies;
        spawning.spawn_time = Settings.spawn_time;
        // One kind-1 enemy is placed at once, so there is an enemy before the spawner's first
        // 5-second wait ends.
        Object.Instantiate(enemies[0], new Vector3(Settings.first_enemy_x, Settings.body_y, 0f), Quaternion.identity);

        left_arrow = place("left_arrow", -7f, -4f).AddComponent<go_left>();
        right_arrow = place("right_arrow", -5f, -4f).AddComponent<go_right>();

        GameManager manager = place("GameManager", 0f, 0f, tag: "GameManager").AddComponent<GameManager>();
        manager.updating_score = place("score", 0f, 4f).AddComponent<Text>();
        // Hidden objects start inactive until the GameManager shows them.
        manager.score_title = hidden("score_title");
        manager.just_score = hidden("just_score");
        manager.just_score_text = manager.just_score.AddComponent<Text>();
        manager.high_score_title = hidden("high_score_title");
        manager.high_score = hidden("high_score");
        manager.high_score_text = manager.high_score.AddComponent<Text>();
        manager.replay_button = hidden("replay_button");
        manager.menu_button = hidden("menu_button");
        manager.quit_button = hidden("quit_button");
        manager.Pause_menu = hidden("pause_menu");
        manager.life = life.transform;
        manager.battery = battery.transform;
        manager.Spawner = spawner;
        manager.pressed_sound = clip("click");
        // The order matters: hud[i] goes to deactivate_at_pause_(i + 1), so the left arrow fills
        // field 1 and the combo button fills field 9.
        GameObject[] hud = { left_arrow.gameObject, right_arrow.gameObject, place("pause_button", 7f, 4f), manager.updating_score.gameObject, place("attack_button", 7f, -4f),
            place("special_move_2_button", 5f, -4f), place("special_move_3_button", 3f, -4f), place("special_move_4_button", 1f, -4f), place("sword_combo_3_button", 5f, -2f) };
        for (int i = 0; i < hud.Length; i++) {
            set(manager, "deactivate_at_pause_" + (i + 1), hud[i]);
        }
    }

    //a prefab: the controller of its kind, with its hitbox, children, sounds and what it leaves behind
    static GameObject enemy(int kind, GameObject blood, GameObject flame, GameObject ball) {
        GameObject enemy = Engine.Prefab("enemy_" + kind);
        enemy.tag = "Enemy";
        enemy.AddComponent<Animator>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2f);
        // The trigger radius depends on the kind: 6 for kind 2 and 1.5 for the others.
        trigger(enemy, Settings.enemy_hitbox[kind - 1]).enabled = false;
        // attack_hitbox keeps this trigger on only while the state enemy_k_attacking plays, with k
        // the kind.
        enemy.AddComponent<attack_hitbox>().attacking_state = "enemy_" + kind + "_attacking";
        // The controller type is found by name in the assembly that holds enemy_basics; for
        // example, kind 3 needs a class named enemy_3_controller.
        Component controller = enemy.AddComponent(typeof(enemy_basics).Assembly.GetType("enemy_" + kind + "_controller"));
        set(controller, "bloodEffect", blood);
        set(controller, "life_flame", flame);
        set(controller, "electric_ball", ball);
        set(controller, "speed", Settings.enemy_speed[kind - 1]);
        set(controller, "distance", Settings.ray_length);
        set(controller, "max_distance", Settings.max_distance[kind - 1]);
        set(controller, "distance_to_attack", Settings.distance_to_attack[kind - 1]);
        set(controller, "enemyDetection", place("enemyDetection", 1f, 0f, enemy).transform);
        set(controller, "enemyCorrectPosition", place("enemyCorrectPosition", 0f, 0f, enemy).transform);
        // Only kind 2 gets this field, since set needs every name to exist on the controller.
        if (kind == 2) {
            set(controller, "bloodposition_of_enemy", place("bloodposition_of_enemy", 0f, 0.5f, enemy).transform);
        }
        // Every public AudioClip field gets a clip named after the kind and the field: a field F
        // on kind 4 gets enemy_4_F.
        foreach (FieldInfo sound in controller.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
            sound.SetValue(controller, clip("enemy_" + kind + "_" + sound.Name));
        }
        return enemy;
    }

    static Transform main_camera() {
        GameObject camera = place("Main Camera", 0f, 0f, tag: "MainCamera");
        camera.AddComponent<AudioSource>();
        return camera.transform;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent when there is
    /// one.
    /// </summary>
    static GameObject place(string name, float x, float y, GameObject parent = null, string tag = "Untagged") {
        var placed = new GameObject(name) { tag = tag };
        if (parent != null) placed.transform.parent = parent.transform;
        placed.transform.localPosition = new Vector3(x, y, 0f);
        return placed;
    }

    static GameObject hidden(string name) {
        GameObject hidden = place(name, 0f, 0f);
        hidden.SetActive(false);
        return hidden;
    }

    static CircleCollider2D trigger(GameObject owner, float radius) {
        CircleCollider2D trigger = owner.AddComponent<CircleCollider2D>();
        trigger.isTrigger = true;
        trigger.radius = radius;
        return trigger;
    }

    static AudioClip clip(string name) => new AudioClip { name = name };

    //as the inspector sets a field, serialized or public
    static void set(object target, string field, object value) {
        // GetField does not return private fields declared in a base class. A name it does not
        // find gives null, and then SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
