// The values that the game's scenes would hold in Unity's inspector, in one place.
public static class Settings {
    public const float frame = 1f / 60f;
    public const float hitbox_time = 0.1f;                              //how long the player's hitbox is on in an attack
    public const float body_y = -2f;                                    //where the player and the enemies stand
    public const float player_speed = 3f;
    public const int player_life = 100;
    public const int life_from_flame = 20;
    public const float player_hitbox = 2f;
    public const float left_limit = -10f;                               //where the camera stops following, and its x there
    public const float right_limit = 10f;
    public const float left_wall = -20f;
    public const float right_wall = 20f;
    public const float spawner_x = 15f;
    public const float spawn_time = 5f;
    public const float first_enemy_x = 8f;
    public const float sky_speed = 2f;
    public const float ray_length = 3f;                                 //how far down an enemy looks for the ground

    //enemy_1 to enemy_5
    public static readonly float[] enemy_speed = { 2f, 1.5f, 2f, 3f, 1.5f };
    public static readonly float[] max_distance = { 1.5f, 5f, 1.5f, 1.5f, 1.5f };
    public static readonly float[] distance_to_attack = { 2f, 6f, 2f, 2f, 2f };
    public static readonly float[] enemy_hitbox = { 1.5f, 6f, 1.5f, 1.5f, 1.5f };
}
