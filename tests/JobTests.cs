/*
 * Plays the game one job at a time through Play's helpers: run feeds the example's commands, until
 * steps frames of 1/60 s until a condition holds, and spawn and place add enemies and flames. Each
 * test then asserts on the GameManager found by tag, on the player and on the collected log. The
 * engine's state is static, so a test that plays several rounds calls Game.Begin again before each
 * round.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One test a job of ../shared/JOBS.md, in its order.
public class JobTests : Play {
    [Fact]
    public void A_killed_enemy_scores_10_shown_while_playing_and_kept_as_high_score_only_above_the_saved_one() {
        // With a saved high score of 0, the kill's 10 becomes the high score; with 50, the saved
        // 50 stays, as the last expected text shows.
        foreach (int saved in new[] { 0, 50 }) {
            PlayerPrefs.SetInt("Highscore", saved);
            Game.Begin();
            // Waiting for the first hit means the scene's enemy is within reach, so the single
            // special_move_4 lands on it.
            until(() => player.life < 100);
            run("attack special_move_4");
            Assert.Equal("10", manager.updating_score.text);
            Assert.Equal("10", manager.just_score_text.text);
            Assert.Equal(saved > 10 ? "50" : "10", manager.high_score_text.text);
        }
    }

    [Fact]
    public void The_spawner_brings_an_enemy_from_its_prefabs_and_counts_it() {
        Assert.Equal(1, manager.enemy_number_on_screen);
        // spawn_time is 5 s, so at 4.8 s only the scene's first enemy stands, and by 5.2 s the
        // spawner has added one.
        run("wait 4.8");
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        run("wait 0.4");
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(2, enemies.Length);
        Assert.Equal(2, manager.enemy_number_on_screen);
        // The new enemy starts at spawner_x 15; the bound of 14 leaves room for the little it
        // walks before the check.
        Assert.Contains(enemies, e => e.transform.position.x > 14f);
    }

    [Fact]
    public void The_player_dies_only_at_no_life_and_then_the_game_over_panel_shows_and_the_enemies_go() {
        // Enemy 5 does 50 damage a hit, so its first hit leaves 50 and its second brings life to 0
        // and death.
        spawn(5, 5.5f);
        until(() => player.life < 100);
        Assert.Equal(50, player.life);
        Assert.False(player.dead);
        until(() => player.dead);
        Assert.True(manager.updating_score.enabled);
        Assert.False(manager.replay_button.activeSelf);
        Transform life = manager.life, battery = manager.battery;
        // The player is destroyed one second after dying, and the life and battery bars, held from
        // before, must be gone with it.
        until(() => Scenes.player == null, 1.1f);
        Assert.True(life == null && battery == null);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        run("wait 0.05");
        GameManager game = manager;
        Assert.False(game.updating_score.enabled);
        Assert.All(new[] { game.score_title, game.just_score, game.high_score_title, game.high_score, game.replay_button, game.menu_button, game.quit_button }, o => Assert.True(o.activeSelf));
        // The enemies are expected to still be there 1.8 s after the panel check and to be gone
        // 0.2 s later.
        run("wait 1.8");
        Assert.All(enemies, e => Assert.True(e != null));
        run("wait 0.2");
        Assert.All(enemies, e => Assert.True(e == null));
    }

    [Fact]
    public void Replay_shows_the_ad_two_times_in_three_and_otherwise_or_after_an_ad_reloads_with_a_click() {
        int ads = 0;
        // Sixty replays give about 40 ads at two in three; the range from 25 to 55 allows for
        // chance.
        for (int i = 0; i < 60; i++) {
            GameManager before = manager;
            string line = Game.Run("replay");
            if (line.Contains("video ad shown")) {
                ads++;
                // An ad takes the place of the reload: the same manager stays, ad_played is set,
                // no click is heard, and the next replay then reloads.
                Assert.True(before == manager && before.ad_played);
                Assert.DoesNotContain("click", line);
                line = Game.Run("replay");
            }
            // After the reload, the manager from before is expected to compare equal to null.
            Assert.True(before == null);
            Assert.Contains("sounds: click", line);
        }
        Assert.InRange(ads, 25, 55);
    }

    [Fact]
    public void Quit_clicks_and_quits_and_back_to_menu_from_a_pause_restores_time_and_loads_the_menu() {
        string line = Game.Run("quit");
        Assert.True(Game.quit);
        Assert.Contains("click", line);
        Assert.Contains("Quitedgame", log);
        // Pausing first sets the time scale to 0, so the menu command must put it back to 1 before
        // loading scene 0.
        run("pause");
        line = Game.Run("menu");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("scene=menu", line);
        Assert.Contains("click", line);
    }

    [Fact]
    public void Pause_hides_the_nine_objects_shows_the_menu_and_stops_time_and_resume_undoes_it() {
        GameManager game = manager;
        // The nine objects are read by name through reflection, from deactivate_at_pause_1 to
        // deactivate_at_pause_9.
        GameObject[] hidden = Enumerable.Range(1, 9).Select(i => (GameObject)typeof(GameManager).GetField("deactivate_at_pause_" + i).GetValue(game)).ToArray();
        Transform enemy = GameObject.FindGameObjectWithTag("Enemy").transform;
        run("pause");
        float x = enemy.position.x;
        // With time stopped, a second of frames must leave the enemy where it was.
        run("wait 1");
        Assert.All(hidden, o => Assert.False(o.activeSelf));
        Assert.True(game.Pause_menu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(x, enemy.position.x);
        // After resuming, half a second of play moves the enemy left, towards the player near 0.
        run("resume", "wait 0.5");
        Assert.All(hidden, o => Assert.True(o.activeSelf));
        Assert.False(game.Pause_menu.activeSelf);
        Assert.True(enemy.position.x < x);
    }

    [Fact]
    public void Each_enemy_alone_faces_and_chases_the_player_hurts_it_and_dies_for_10_points_leaving_a_flame_or_a_ball() {
        // The damage each enemy kind does with one hit, indexed by kind - 1.
        int[] damage = { 2, 4, 4, 2, 50 };
        for (int kind = 1; kind <= 5; kind++) {
            Game.Begin();
            log.Clear();
            // The scene's enemy is removed and uncounted, so the spawned one is alone and the
            // count can fall to 0 at its death.
            UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("Enemy"));
            manager.enemies_on_screen(-1);
            GameObject enemy = spawn(kind, 5.5f);
            run("wait 0.1");
            // Spawned at 5.5, to the right of the player, the enemy must flip within 0.1 s to look
            // left, making its scale.x negative.
            Assert.True(enemy.transform.localScale.x < 0f);
            until(() => player.life < 100);
            Assert.Equal(100 - damage[kind - 1], player.life);
            // It hits from no further than its max_distance, with 0.1 allowed for the last frame's
            // step.
            Assert.InRange(enemy.transform.position.x, 0f, Settings.max_distance[kind - 1] + 0.1f);
            if (kind == 2) Assert.Contains("sound: enemy_2_gun_sound_clip", log);
            // Enemy 5's spike sound may come up to about a second after its hit.
            if (kind == 5) until(() => log.Contains("sound: enemy_5_spike_sound_clip"), 1.1f);
            run("attack special_move_4");
            float x = enemy.transform.position.x;
            Assert.Equal("10", manager.updating_score.text);
            Assert.Equal(0, manager.enemy_number_on_screen);
            Assert.Contains("sound: enemy_" + kind + "_death_sound_clip", log);
            GameObject flame = GameObject.FindGameObjectWithTag("life_flame"), ball = GameObject.FindGameObjectWithTag("electric_ball");
            // A dropped flame lands 5 to the right of the dead enemy and a ball 2.5 to the right;
            // only kind 4 may drop neither.
            if (flame != null) Assert.Equal(x + 5f, flame.transform.position.x, 2);
            if (ball != null) Assert.Equal(x + 2.5f, ball.transform.position.x, 2);
            Assert.True(kind == 4 || flame != null || ball != null);
            // The dead enemy is expected to last past 0.15 s and to be gone by 0.25 s.
            run("wait 0.15");
            Assert.True(enemy != null);
            run("wait 0.1");
            Assert.True(enemy == null);
            Assert.True(kind != 5 || log.Count(l => l == "sound: enemy_5_spike_sound_clip") == 1);
        }
        //a flame landing on an enemy while the player attacks far off does not hurt it; past the ground's edge, where its ray meets nothing, an enemy still chases
        Game.Begin();
        log.Clear();
        for (int kind = 1; kind <= 5; kind++) {
            // The enemies stand at 10, 12, and so on up to 18, each under a flame and far from the
            // slash around the player near 0.
            spawn(kind, 8f + 2f * kind);
            place(life_flame, 8f + 2f * kind, -2.25f);
        }
        run("attack slash");
        Assert.DoesNotContain("Damage taken", log);
        GameObject[] past_the_edge = { spawn(1, 103f), spawn(2, 106f), spawn(3, 109f) };
        run("wait 0.5");
        // At speeds 2, 1.5 and 2, half a second takes each enemy at least 0.75 to the left, well
        // past the 0.2 checked.
        for (int i = 0; i < 3; i++) Assert.True(past_the_edge[i].transform.position.x < 102.8f + 3f * i);
    }

    [Fact]
    public void The_camera_follows_the_player_smoothly() {
        run("right", "wait 1");
        // Walking at 3 a second, the player leads, and the camera must trail it by between 0.1 and
        // 1.
        Assert.InRange(Scenes.player.transform.position.x - Scenes.camera.position.x, 0.1f, 1f);
        run("release", "wait 1");
        // A second after the player stops, the camera has caught up to the player's x.
        Assert.Equal(Scenes.player.transform.position.x, Scenes.camera.position.x, 2);
    }

    [Fact]
    public void The_arrows_set_move_and_the_player_walks_by_it() {
        run("right");
        Assert.Equal(1f, player.move);
        Assert.True(player.using_the_arrow_keys);
        float x = Scenes.player.transform.position.x;
        run("wait 1", "release");
        Assert.Equal(0f, player.move);
        Assert.False(player.using_the_arrow_keys);
        // One second at player_speed 3 moves the player 3 to the right.
        Assert.Equal(x + Settings.player_speed, Scenes.player.transform.position.x, 2);
        run("left");
        Assert.Equal(-1f, player.move);
    }

    [Fact]
    public void The_player_takes_a_life_flame_it_touches_and_an_untouched_one_vanishes_after_5_s() {
        // Walking right, the player reaches the near flame at 2 within a second; the far one at
        // -15 is never touched.
        GameObject near = place(life_flame, 2f, -2.25f), far = place(life_flame, -15f, -2.25f);
        float appeared = Time.time;
        run("right");
        until(() => near == null, 1f);
        Assert.Equal(100 + Settings.life_from_flame, player.life);
        run("release");
        until(() => far == null);
        // The untouched flame must vanish 5 s after it appeared, no more than three frames of 1/60
        // s late.
        Assert.InRange(Time.time - appeared, 5f, 5.05f);
    }

    [Fact]
    public void The_skies_move_left_at_their_speed_and_jump_back_past_their_reset_position() {
        foreach ((string scene, float reset, float back) in new[] { ("game", -125.86f, 123.2f), ("menu", -36.87986f, 36.5f) }) {
            if (scene == "menu") run("menu");
            float x = Scenes.sky.position.x;
            run("wait 1");
            Assert.Equal(x - Settings.sky_speed, Scenes.sky.position.x, 2);
            // Placed 0.05 right of its reset position, the sky moves 0.2 in 0.1 s at sky_speed 2,
            // crosses that position and must jump back.
            Scenes.sky.position = new Vector3(reset + 0.05f, 3f, 0f);
            run("wait 0.1");
            // The range allows for the part of the 0.2 the sky moves in the frames after its jump.
            Assert.InRange(Scenes.sky.position.x, back - 0.2f, back);
        }
    }
}
