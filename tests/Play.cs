using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does and plays it with the example's commands.
public abstract class Play : IDisposable {
    /// <summary>
    /// Every Unity log message of the test goes here, and sounds show up as "sound: ..." lines.
    /// </summary>
    protected readonly List<string> log = new List<string>();

    protected Play() {
        Console.SetError(TextWriter.Null);
        Game.Begin();
        // Subscribed after Game.Begin, so start-up messages are not logged. Dispose removes the
        // handler, or the static event would keep filling an ended test's list.
        Application.logMessageReceived += log.Add;
    }

    public void Dispose() => Application.logMessageReceived -= log.Add;

    /// <summary>
    /// Looked up on each use because a reload replaces the manager.
    /// </summary>
    protected static GameManager manager => GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

    protected static player_controller player => Scenes.player.GetComponent<player_controller>();

    protected static GameObject life_flame => manager.Spawner.GetComponent<Spawner>().enemies[0].GetComponent<enemy_1_controller>().life_flame;

    protected static void run(params string[] commands) {
        foreach (string command in commands) Game.Run(command);
    }

    //frames until done() holds, within the seconds given
    protected static void until(Func<bool> done, float seconds = 10f) {
        // done() is checked before the first step, so this returns at once if it already holds. It
        // fails once the time is used up.
        for (float waited = 0f; !done(); waited += Settings.frame) {
            Assert.True(waited < seconds, "not within " + seconds + " s");
            Engine.Step(Settings.frame);
        }
    }

    //as the spawner brings one in
    protected static GameObject spawn(int kind, float x) {
        GameObject enemy = UnityEngine.Object.Instantiate(manager.Spawner.GetComponent<Spawner>().enemies[kind - 1], new Vector3(x, Settings.body_y, 0f), Quaternion.identity);
        // Counted as the spawner would count it, so a caller that removes an enemy must uncount
        // it.
        manager.enemies_on_screen(1);
        return enemy;
    }

    protected static GameObject place(GameObject prefab, float x, float y) => UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);

    //the scene's enemy_1, attacking the player, with an attack that touches nothing, so that each of the player's attacks is one hit
    protected static enemy_1_controller harmless_enemy() {
        GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
        // With its hitbox off, it cannot hurt the player.
        enemy.GetComponent<attack_hitbox>().enabled = false;
        until(() => attacking(enemy.GetComponent<enemy_1_controller>()));
        return enemy.GetComponent<enemy_1_controller>();
    }

    protected static bool attacking(enemy_1_controller enemy) => enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("enemy_1_attacking");
}
