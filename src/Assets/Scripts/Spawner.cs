/*
 * Spawns a random enemy prefab at the spawner's position every spawn_time seconds. It starts one
 * endless coroutine on the first Update and adds one to the GameManager's on-screen count for each
 * spawn.
 */
using System.Collections;
using UnityEngine;

public class Spawner : MonoBehaviour {
    public GameObject[] enemies;                                        //the enemy prefabs
    public float spawn_time;                                            //seconds between two enemies
    public bool coroutine_started;

    // Update is called once per frame
    void Update() {
        if (!coroutine_started) {
            coroutine_started = true;
            StartCoroutine(spawn());
        }
    }

    IEnumerator spawn() {
        while (true) {
            yield return new WaitForSeconds(spawn_time);
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length
            // - 1.
            Instantiate(enemies[Random.Range(0, enemies.Length)], transform.position, Quaternion.identity);
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().enemies_on_screen(1);
        }
    }
}
