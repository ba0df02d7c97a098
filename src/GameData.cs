/// <summary>
/// The player's data that the level scripts count into and read.
/// </summary>
public class GameData {

    public static GameData instance = new GameData();

    public int killedZombies;
    public bool disabledParticles;
}
