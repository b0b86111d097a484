/*
 * Drives a melee enemy that walks toward the object tagged "Player_pos", strikes with a spike
 * attack in range, and dies at zero life. Start caches the player, target, animator and colliders
 * by tag. Update turns the enemy toward the target, then walks or attacks by distance, and finally
 * runs the death steps. One-shot flags make the score, the count decrement, the sound and the drop
 * happen once before the delayed Destroy. The spike sound is scheduled during an attack and
 * limited to once per approach. Damage comes through OnTriggerEnter2D from the player's collider,
 * scaled by the player's current animation.
 */
using UnityEngine;

public class enemy_5_controller : enemy_basics {
    public GameObject bloodEffect;
    public GameObject life_flame;
    public GameObject electric_ball;
    private CircleCollider2D circle_collider;
    private CircleCollider2D circle_collider_of_player;
    private Animator anim;
    private Transform target;
    public Transform player;
    /// <summary>
    /// Holds the GameManager object's transform; its GameManager component is looked up on each
    /// use.
    /// </summary>
    public Transform GameManager;
    private Animator player_anim;
    public float speed;
    private bool dead = false;
    private bool player_dead;
    public Transform enemyDetection;
    public Transform enemyCorrectPosition;
    public float distance;
    public int damage_count = 0;
    public float max_distance;
    public float distance_to_attack;
    private int life;
    private int turn_into_stuff;
    private bool life_flame_instantiated;
    private bool electric_ball_instantiated;
    private bool score_added;
    public AudioSource AudioSource;
    public AudioClip death_sound_clip;
    public AudioClip spike_sound_clip;
    public AudioClip taking_hit_sound;
    public AudioClip hitting;
    public bool death_sound_played;
    public bool enemy_decreasing_done;
    /// <summary>
    /// True once the spike sound has played in the current attack; cleared whenever the enemy
    /// starts walking again.
    /// </summary>
    public bool spiked;

    // Start is called before the first frame update
    void Start() {
        spiked = false;
        enemy_decreasing_done = false;
        death_sound_played = false;
        AudioSource = GetComponent<AudioSource>();

        // Random.Range with ints excludes 7, so the roll is 5 or 6. Every death drops either a
        // life flame or an electric ball, each at even odds.
        turn_into_stuff = Random.Range(5, 7);

        life_flame_instantiated = false;
        electric_ball_instantiated = false;
        score_added = false;
        life = 100;

        this.GameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Transform>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        player_anim = player.GetComponent<Animator>();
        target = GameObject.FindGameObjectWithTag("Player_pos").GetComponent<Transform>();
        anim = GetComponent<Animator>();
        circle_collider = GetComponent<CircleCollider2D>();

        circle_collider_of_player = player.GetComponent<CircleCollider2D>();
    }

    // Update is called once per frame
    void Update() {
        if (player == null) {
            Destroy(this.gameObject, 2f);
        } else if (player != null) {
            player_dead = player.GetComponent<player_controller>().dead;

            // Turning is suppressed during the attack animation, and the x values are truncated to
            // ints. An enemy at 3.7 facing a target at 3.2 therefore sees 3 and 3 and keeps its
            // facing.
            if ((int)enemyCorrectPosition.position.x > (int)target.position.x && facingRight == true && dead == false) {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_5_attacking")) {
                    Flip();
                }
            } else if ((int)enemyCorrectPosition.position.x < (int)target.position.x && facingRight == false && dead == false) {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_5_attacking")) {
                    Flip();
                }
            }

            // Outside max_distance the enemy walks, but only once the attack animation has ended.
            // Between distance_to_attack and max_distance it neither walks nor attacks.
            if (Vector2.Distance(enemyCorrectPosition.position, target.position) > max_distance && !dead) {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_5_attacking")) {
                    // Resetting here lets the next attack play its spike sound again.
                    spiked = false;
                    this.transform.position = Vector2.MoveTowards(this.transform.position, target.position, speed * Time.deltaTime);
                    anim.Play("enemy_5_walking");
                }

            } else if (Vector2.Distance(enemyCorrectPosition.position, target.position) < distance_to_attack && dead == false && !player_dead) {
                anim.Play("enemy_5_attacking");
                // This check runs every frame inside attack range, so a call to spike is scheduled
                // on each such frame; the spiked flag limits the sound to one per attack.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_5_attacking")) {
                    // Requires a timeScale of exactly 1, so nothing is scheduled while the game is
                    // paused at 0.
                    if (Time.timeScale == 1) {
                        Invoke("spike", 1f);
                    }
                }

                if ((int)enemyCorrectPosition.position.x > (int)target.position.x && facingRight == true && dead == false) {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_5_attacking")) {
                        Flip();
                    }
                } else if ((int)enemyCorrectPosition.position.x < (int)target.position.x && facingRight == false && dead == false) {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_5_attacking")) {
                        Flip();
                    }
                }
            }

            // Overkill is clamped so that, for example, 5 life hit for 105 becomes 0 and satisfies
            // the death test.
            if (life < 0) {
                life = 0;
            }
            if (life == 0) {
                dead = true;
                anim.Play("enemy_5_dying");

                // These steps repeat every frame until the 0.3 s Destroy, so each is guarded by
                // its own flag.
                if (score_added == false) {
                    this.GameManager.GetComponent<GameManager>().ScoreUpdate(10);
                    score_added = true;
                }
                if (turn_into_stuff == 5 && life_flame_instantiated == false) {
                    // The drop is placed on the far side from the target: right of the enemy when
                    // the enemy is right of the target, left otherwise.
                    if ((int)enemyCorrectPosition.position.x > (int)target.position.x) {
                        Vector3 instantiate_position = new Vector3(this.transform.position.x + 5f, -2.25f, this.transform.position.z);
                        Instantiate(life_flame, instantiate_position, Quaternion.identity);
                    } else {
                        Vector3 instantiate_position = new Vector3(this.transform.position.x - 5f, -2.25f, this.transform.position.z);
                        Instantiate(life_flame, instantiate_position, Quaternion.identity);
                    }
                    life_flame_instantiated = true;
                }
                if (turn_into_stuff == 6 && electric_ball_instantiated == false) {
                    if ((int)enemyCorrectPosition.position.x > (int)target.position.x) {
                        Vector3 instantiate_position = new Vector3(this.transform.position.x + 2.5f, -2.91f, this.transform.position.z);
                        Instantiate(electric_ball, instantiate_position, Quaternion.identity);
                    } else {
                        Vector3 instantiate_position = new Vector3(this.transform.position.x - 2.5f, -2.91f, this.transform.position.z);
                        Instantiate(electric_ball, instantiate_position, Quaternion.identity);
                    }
                    electric_ball_instantiated = true;
                }
                if (enemy_decreasing_done == false) {
                    this.GameManager.GetComponent<GameManager>().enemies_on_screen(-1);
                    enemy_decreasing_done = true;
                }
                if (!death_sound_played) {
                    AudioSource.PlayOneShot(death_sound_clip);
                    death_sound_played = true;
                }
                Destroy(this.gameObject, 0.3f);

            }


        }


    }

    /// <summary>
    /// Lowers life and reacts with sound and blood. The hit clip starts only when the source is
    /// idle, and blood is skipped once the dying animation plays.
    /// </summary>
    public void Enemy5TakeDamage(int damage) {
        life -= damage;

        Debug.Log("Damage taken");

        AudioSource.clip = taking_hit_sound;
        if (!AudioSource.isPlaying) {
            AudioSource.Play();
        }
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_5_dying")) {
            Instantiate(bloodEffect, enemyCorrectPosition.position, Quaternion.identity);
        }

        damage_count++;

        // After 20 hits the enemy turns to face the target if it faces away. The counter resets
        // only on a flip, so later hits keep rechecking.
        if (damage_count >= 20) {
            if ((int)enemyCorrectPosition.position.x > (int)target.position.x && facingRight == true && dead == false) {
                Flip();
                damage_count = 0;
            } else if ((int)enemyCorrectPosition.position.x < (int)target.position.x && facingRight == false && dead == false) {
                Flip();
                damage_count = 0;
            }

        }


    }
    /// <summary>
    /// Called through Invoke about one second after an attack frame; plays the spike clip only the
    /// first time per attack.
    /// </summary>
    public void spike() {
        if (!spiked) {
            AudioSource.PlayOneShot(spike_sound_clip);
            spiked = true;
        }
    }
    void OnTriggerEnter2D(Collider2D col) {
        if (circle_collider.enabled == true && col.gameObject.name.Equals("player")) {
            Debug.Log("player hit");
            AudioSource.clip = hitting;
            AudioSource.Play();
            // Contact from this enemy's own collider costs the player 50, where the other melee
            // enemy deals 2.
            player.GetComponent<player_controller>().take_damage(50);
        }
        // A touch by the player's collider always costs 5, and the animation checks add a second
        // call. For example, special_move_2 adds 10 for 15, and sword_combo_3 adds 100, which
        // kills from full life.
        if (circle_collider_of_player.enabled == true && col == circle_collider_of_player) {
            Enemy5TakeDamage(5);

            if (player_anim.GetCurrentAnimatorStateInfo(0).IsName("special_move_2")) {
                Enemy5TakeDamage(10);
            } else if (player_anim.GetCurrentAnimatorStateInfo(0).IsName("special_move_3")) {
                Enemy5TakeDamage(20);
            } else if (player_anim.GetCurrentAnimatorStateInfo(0).IsName("special_move_4")) {
                Enemy5TakeDamage(100);
            } else if (player_anim.GetCurrentAnimatorStateInfo(0).IsName("sword_combo_3")) {
                Enemy5TakeDamage(100);
            }


        }



    }

}
