/*
 * Checks the rules beneath the jobs by driving a freshly begun game with Play's commands and frame
 * steps. Counts are set and enemies and flames are placed directly to reach each branch.
 * harmless_enemy supplies an enemy whose own attacks touch nothing, so only the player's hits
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : Play {
    [Fact]
    public void The_spawner_goes_off_above_6_enemies_and_on_again_at_5_or_fewer_spawning_again() {
        GameObject spawner = manager.Spawner;
        // With the scene's one enemy, adding 6 makes 7, which is above 6, so the spawner goes off
        // and six seconds bring no new enemy.
        manager.enemies_on_screen(6);
        run("wait 6");
        Assert.False(spawner.activeSelf);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        // Taking 2 away leaves 5, so the spawner comes back within 0.1 s, and one more spawn
        // raises the count to 6.
        manager.enemies_on_screen(-2);
        run("wait 0.1");
        Assert.True(spawner.activeSelf);
        Assert.False(manager.spawner_deactivated);
        run("wait 5.2");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Assert.Equal(6, manager.enemy_number_on_screen);
    }

    [Fact]
    public void An_enemy_stops_behind_another_one_on_its_way() {
        // Starting at 12, enemy 3 walks left until it reaches the scene's enemy, which stands
        // nearer the player, and stops behind it between 3 and 4.
        GameObject enemy = spawn(3, 12f);
        run("wait 6");
        float x = enemy.transform.position.x;
        Assert.InRange(x, 3f, 4f);
        run("wait 1");
        Assert.InRange(enemy.transform.position.x, x - 0.1f, x);
    }

    [Fact]
    public void An_enemy_hit_20_times_turns_round_to_the_player_behind_it() {
        enemy_1_controller enemy = harmless_enemy();
        // After 19 hits the enemy still faces left; a full attack cycle passes before the player
        // moves.
        for (int i = 0; i < 19; i++) run("attack slash");
        Assert.Equal(19, enemy.damage_count);
        until(() => !attacking(enemy));
        until(() => attacking(enemy));
        // At speed 3, 0.6 s takes the player 1.8 to the right, behind the enemy, which still looks
        // left; the twentieth hit turns it round and resets damage_count to 0.
        run("right", "wait 0.6", "release");
        Assert.True(enemy.transform.localScale.x < 0f);
        run("attack slash");
        Assert.True(enemy.transform.localScale.x > 0f);
        Assert.Equal(0, enemy.damage_count);
    }

    [Fact]
    public void Each_special_move_adds_its_damage_to_the_5_of_a_hit() {
        var hits_to_kill = new Dictionary<string, int> { ["special_move_2"] = 7, ["special_move_3"] = 4, ["special_move_4"] = 1, ["sword_combo_3"] = 1 };
        foreach (var (move, hits) in hits_to_kill) {
            Game.Begin();
            harmless_enemy();
            // With hits - 1 blows the enemy lives and the score stays 0, and the last blow gives
            // 10; for example, special_move_3 kills on its fourth hit.
            for (int i = 1; i < hits; i++) run("attack " + move);
            Assert.Equal(0, manager.score);
            run("attack " + move);
            Assert.Equal(10, manager.score);
        }
    }

    [Fact]
    public void A_life_flame_stays_between_the_walls_and_is_not_taken_while_the_player_attacks() {
        // Flames at 25 and -25 are held at the walls, 20 and -20; the one on the player stays
        // while the player slashes, and life stays 100.
        GameObject right = place(life_flame, 25f, -2.25f), left = place(life_flame, -25f, -2.25f), on_player = place(life_flame, 0f, -2.25f);
        run("attack slash");
        Assert.Equal(Settings.right_wall, right.transform.position.x);
        Assert.Equal(Settings.left_wall, left.transform.position.x);
        Assert.True(on_player != null);
        Assert.Equal(100, player.life);
    }

    [Fact]
    public void The_camera_holds_at_each_limit_past_it() {
        // Four seconds at 3 takes the player to 12, past right_limit 10; eight seconds back take
        // it to -12, past -10, and the camera holds at each limit.
        run("right", "wait 4", "release", "wait 0.5");
        Assert.Equal(Settings.right_limit, Scenes.camera.position.x, 2);
        run("left", "wait 8", "release", "wait 0.5");
        Assert.True(Scenes.player.transform.position.x < Settings.left_limit);
        Assert.Equal(Settings.left_limit, Scenes.camera.position.x, 2);
    }
}
