using UnityEngine;

/// <summary>
/// Melee enemy sharing the chase, facing, damage and drop rules of the other enemy controllers. Its
/// hit on the player always restarts the hit sound.
/// </summary>
public class enemy_3_controller : enemy_basics
{
    public GameObject bloodEffect;
    public GameObject life_flame;
    public GameObject electric_ball;

    private CircleCollider2D circle_collider;                          //it will be the enemy's circle collider
    private CircleCollider2D circle_collider_of_player;                          //it will be the player's circle collider

    private Animator anim;                                             //the enemy's animator

    private Transform target;                                          //position of the enemy used to patrol, will be different from the player's speed

    public Transform player;                                           //position of the player
    public Transform GameManager;
    private Animator player_anim;                                         //player animator

    public float speed;                                                 //speed of the enemy
    private bool dead;                                                  //bool that helps us see if the enemy is dead or not

    private bool player_dead;

    public Transform enemyDetection;                                    //transform that the enemy uses to detect the platform it is walking on
    public Transform enemyCorrectPosition;


    public float distance;

    public int damage_count;

    //variables used to stop the enemy while the player comes near him
    public float max_distance;
    public float distance_to_attack;                                    //if player is at less distance of the enemy compared to this variable the enemy will attack the player

    //these variable will decide what type of fight will be there and much damage the enemy can deal and will suffer
    private int life;                                                   //the enemy's remaining life

    private int turn_into_stuff;


    //these variable will tell if the life flame or electric ball have already been instantiated in scene or not
    private bool life_flame_instantiated;
    private bool electric_ball_instantiated;
    private bool score_added;

    //audio 
    public AudioSource AudioSource;
    public AudioClip death_sound_clip;
    public AudioClip taking_hit_sound;
    public AudioClip axe_sound_clip;
    public bool death_sound_played;
    public bool enemy_decreasing_done;
    /// <summary>
    /// Objects tagged "GameManager", "Player" and "Player_pos" must exist, and the player must
    /// carry an Animator, CircleCollider2D and player_controller, or this throws.
    /// </summary>
    void Start()
    {
        enemy_decreasing_done = false;
        death_sound_played = false;
        AudioSource = GetComponent<AudioSource>();

        electric_ball_instantiated = false;
        life_flame_instantiated = false;
        // The integer overload of Random.Range leaves out 7, so this is 5 for a life flame or 6
        // for an electric ball, never both.
        turn_into_stuff = Random.Range(5, 7);

        life = 100;
        GameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Transform>();
        player=GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        player_anim = player.GetComponent<Animator>();


        // All distance, facing and drop-side checks use this tagged object as the target.
        target = GameObject.FindGameObjectWithTag("Player_pos").GetComponent<Transform>();
        //target of enemies to patrol

        anim = GetComponent<Animator>();

        circle_collider = GetComponent<CircleCollider2D>();
        circle_collider_of_player = player.GetComponent<CircleCollider2D>();
    }

    //function called once per frame
    void Update()
    {
        // Losing the player stops all further logic, including death, and removes the enemy after
        // two seconds.
        if (player == null)
        {
            Destroy(this.gameObject, 2f);
        }
        if (player != null)
        {
            player_dead = player.GetComponent<player_controller>().dead;
            //this will be the distance between the ground and the ground detector
            RaycastHit2D groundInfo = Physics2D.Raycast(enemyDetection.position, Vector2.down, distance);
            // Facing right while right of the target is facing away, so flip, except during the
            // attack animation.
            if (enemyCorrectPosition.position.x > target.position.x && facingRight == true && !dead)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_3_attacking"))
                {
                    Flip();
                }
            }
            else if (enemyCorrectPosition.position.x < target.position.x && facingRight == false && !dead)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_3_attacking"))
                {
                    Flip();
                }
            }
            // A target inside max_distance but outside distance_to_attack gives no movement and no
            // attack.
            if (Vector2.Distance(enemyCorrectPosition.position, target.position) > max_distance && dead == false)//if distance is greater than max distance the enemy will move towards the player
            {
                // A downward hit on an "Enemy" tagged collider blocks movement. An empty ray lets
                // the enemy move.
                if (groundInfo.collider == null || groundInfo.collider.CompareTag("Enemy") == false)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_3_attacking"))
                    {
                        transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);//the enemy will move to the player slowly
                        anim.Play("enemy_3_walking");    //we will play the walk animation of the enemy
                    }
                }

            }
            else if (Vector2.Distance(enemyCorrectPosition.position, target.position) < distance_to_attack && dead == false && player_dead==false)
            {
                // The attack starts only if the player is not dead.
                anim.Play("enemy_3_attacking");
                if (enemyCorrectPosition.position.x > target.position.x && facingRight == true && !dead)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_3_attacking"))
                    {
                        Flip();
                    }
                }
                else if (enemyCorrectPosition.position.x < target.position.x && facingRight == false && !dead)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_3_attacking"))
                    {
                        Flip();
                    }
                }
            }
            if (life < 0)//just a safety check we don't want negative life
            {
                life = 0;
            }
            // Runs every frame until the object is removed. The flags make score, drop, count
            // change and sound happen once each.
            if (life == 0) //if enemy has no life left
            {
                dead = true;
                anim.Play("enemy_3_dying");
                if (!score_added)
                {
                    GameManager.GetComponent<GameManager>().ScoreUpdate(10);
                    score_added = true;
                }
                // will turn into stuff
                if (turn_into_stuff == 5 && !life_flame_instantiated)
                {
                    // Pickup spawns 5 units (flame) or 2.5 units (ball) away from the target's
                    // side, at fixed y. Example: enemy x=6, target x=9 gives a ball at (3.5,
                    // -2.91).
                    if (enemyCorrectPosition.position.x > target.position.x)//if enemy is right of the target
                    {
                        Vector3 posn = new Vector3(transform.position.x + 5f, -2.25f, transform.position.z);
                        Instantiate(life_flame, posn, Quaternion.identity);

                    }
                    else //if enemy is left of the target
                    {
                        Vector3 posn = new Vector3(transform.position.x - 5f, -2.25f, transform.position.z);
                        Instantiate(life_flame, posn, Quaternion.identity);

                    }
                    life_flame_instantiated = true;
                }
                if (turn_into_stuff == 6 && !electric_ball_instantiated)
                {

                    if (enemyCorrectPosition.position.x > target.position.x)//if enemy is right of the target
                    {
                        Vector3 posn = new Vector3(transform.position.x + 2.5f, -2.91f, transform.position.z);
                        Instantiate(electric_ball, posn, Quaternion.identity);

                    }
                    else //if enemy is left of the target
                    {
                        Vector3 posn = new Vector3(transform.position.x - 2.5f, -2.91f, transform.position.z);
                        Instantiate(electric_ball, posn, Quaternion.identity);
                    }
                    electric_ball_instantiated = true;
                }
                // The GameManager's enemy count is decremented a single time per enemy.
                if (!enemy_decreasing_done)
                {
                    GameManager.GetComponent<GameManager>().enemies_on_screen(-1);
                    enemy_decreasing_done = true;
                }

                if (!death_sound_played)
                {
                    AudioSource.PlayOneShot(death_sound_clip);
                    death_sound_played = true;
                }
                // Re-issued each frame while dead; removal comes 0.3 seconds after.
                Destroy(gameObject,0.3f);
            }
        }
    }

    /// <summary>
    /// Life may dip below zero until Update clamps it. Special-move contacts call this twice and
    /// count as two hits.
    /// </summary>
    public void Enemy3TakeDamage(int damage)
    {
        life = life - damage;
        Debug.Log("Damage taken");
        AudioSource.clip = taking_hit_sound;
        // A hit sound never interrupts a clip already playing on this source.
        if(!AudioSource.isPlaying)
        {
            AudioSource.Play();
        }
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_3_dying"))
        {
            Instantiate(bloodEffect, enemyCorrectPosition.position, Quaternion.identity);

        }
        damage_count += 1;
        // Unlike the turn checks in Update, this one does not test dead. Twenty counted hits turn
        // the enemy toward the target, and the reset happens only on that turn.
        if (damage_count >= 20)
        {
            if (enemyCorrectPosition.position.x > target.position.x && facingRight == true)
            {
                Flip();
                damage_count = 0;
            }
            else if (enemyCorrectPosition.position.x < target.position.x && facingRight == false)
            {
                Flip();
                damage_count = 0;
            }
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (circle_collider.enabled && col.gameObject.name.Equals("player"))
        {
            Debug.Log("player hit");
            player.GetComponent<player_controller>().take_damage(4);
            // Unlike Enemy3TakeDamage, this restarts the hit sound even if a clip is playing.
            AudioSource.clip = taking_hit_sound;
            AudioSource.Play();
        }
        if (circle_collider_of_player.enabled && col == circle_collider_of_player)
        {
            // Player contact deals 5, plus 10, 20 or 100 for special_move_2, special_move_3, or
            // special_move_4 and sword_combo_3.
            Enemy3TakeDamage(5);
            if (player_anim.GetCurrentAnimatorStateInfo(0).IsName("special_move_2"))
            {
                Enemy3TakeDamage(10);
            }
            else if (player_anim.GetCurrentAnimatorStateInfo(0).IsName("special_move_3"))
            {
                Enemy3TakeDamage(20);

            }
            else if (player_anim.GetCurrentAnimatorStateInfo(0).IsName("special_move_4"))
            {
                Enemy3TakeDamage(100);
            }
            else if (player_anim.GetCurrentAnimatorStateInfo(0).IsName("sword_combo_3"))
            {
                Enemy3TakeDamage(100);
            }
        }
    }
}
