/// <summary>
/// Fixed numbers of the game.
/// </summary>
public class GameDataConst {

    // Kills that complete the zombie-killing achievement.
    public const int ACHIEVEMENT_KILLING_ZOMBIE_COUNT = 100;
}
