/*
 * Tests Zombie walking, turning, death from hits and removal behind the camera. Collisions are
 * simulated with Level.Touch instead of real contacts. OnFloor and Hit each set up a zombie in a
 * fresh level and feed it one collision. GameData counters and flags are shared across tests, so
 * the test that changes them restores them.
 */
using UnityEngine;
using Xunit;

public class ZombieTests
{
    /// <summary>
    /// The floor is 5 by 1. Touching its child 2 at the zombie's position makes the zombie treat
    /// that tile as ground.
    /// </summary>
    static Zombie OnFloor(out Floor floor)
    {
        floor = Level.Piece<Floor>("Floor", Vector3.zero);
        floor.width = 5;
        floor.height = 1;
        floor.Create();
        Zombie zombie = Level.Zombie(new Vector3(2.5f, 0f));
        Engine.Step();
        Level.Touch(zombie, "OnCollisionStay2D", floor.transform.GetChild(2), zombie.transform.position);
        return zombie;
    }

    [Fact]
    public void ZombieWalksLeftAndTurnsAtTheLedgeOrWhenStuck()
    {
        Level.Create();
        Floor floor;
        Zombie zombie = OnFloor(out floor);
        Rigidbody2D body = zombie.GetComponent<Rigidbody2D>();
        Engine.Step();
        // The zombie walks left at speed 1, and its model is flipped (scale x −1) to face left.
        Assert.Equal(-1f, body.velocity.x);
        Assert.Equal(-1f, zombie.model.localScale.x);

        // Placed at x = 0.1, the zombie turns to direction 1 after one step.
        zombie.transform.position = new Vector3(0.1f, 0f);
        Engine.Step();
        Assert.Equal(1, zombie.direction);
        Assert.Equal(1f, zombie.model.localScale.x);

        zombie.transform.position = new Vector3(2.5f, 0f);
        int steps = 0;
        for (int turns = 0; turns < 2; steps++)
        {
            int direction = zombie.direction;
            // Zeroing velocity every step keeps the zombie stuck in place. It turns after about 50
            // steps the first time and about 25 after that. Setting steps to −1 makes the loop's
            // increment bring it back to 0.
            body.velocity = Vector2.zero;
            Engine.Step();
            if (zombie.direction != direction)
            {
                Assert.InRange(steps, turns == 0 ? 49 : 24, turns == 0 ? 51 : 26);
                turns++;
                steps = -1;
            }
        }
    }

    static Zombie Hit(string name, float speed, float hitY)
    {
        Level.Create();
        Zombie zombie = Level.Zombie(Vector3.zero);
        Engine.Step();
        // The hitter starts one unit to the right and moves left at the given speed. hitY is the
        // contact height passed to the zombie.
        Rigidbody2D hitter = Level.Piece<Rigidbody2D>(name, Vector3.right);
        hitter.gameObject.AddComponent<BoxCollider2D>();
        hitter.velocity = new Vector2(-speed, 0f);
        Level.Touch(zombie, "OnCollisionEnter2D", hitter, new Vector2(0f, hitY));
        Engine.Step();
        return zombie;
    }

    [Fact]
    public void ZombieDiesFromAHardHit()
    {
        int killed = GameData.instance.killedZombies;
        Zombie zombie = Hit("Box", 2f, 0.6f);

        Assert.Equal(killed + 1, GameData.instance.killedZombies);
        Assert.Null(zombie.GetComponent<Rigidbody2D>());
        // A killed zombie loses its Rigidbody2D and every collider, and it joins the camera's
        // diedObjects.
        Assert.Empty(zombie.GetComponentsInChildren<Collider2D>());
        Assert.Contains(zombie.gameObject, Camera.main.GetComponent<CameraController>().diedObjects);

        GameData.instance.disabledParticles = true;
        // With particles disabled, the zombie's object is destroyed outright. The finally block
        // resets the shared flag.
        try { Assert.True(Hit("Box", 2f, 0.6f) == null); }
        finally { GameData.instance.disabledParticles = false; }
    }

    [Fact]
    public void ZombieKillRules()
    {
        // Kills need both enough speed and a high enough contact point. At speed 1.5, y = 0.6
        // kills but y = 0.4 does not. Speed 1.3 fails even at y = 0.6. At speed 2.3, y = 0.3 kills
        // but y = 0.1 does not.
        Assert.Null(Hit("Box", 1.5f, 0.6f).GetComponent<Rigidbody2D>());
        Assert.NotNull(Hit("Box", 1.5f, 0.4f).GetComponent<Rigidbody2D>());
        Assert.NotNull(Hit("Box", 1.3f, 0.6f).GetComponent<Rigidbody2D>());
        Assert.Null(Hit("Box", 2.3f, 0.3f).GetComponent<Rigidbody2D>());
        Assert.NotNull(Hit("Box", 2.3f, 0.1f).GetComponent<Rigidbody2D>());
        // Hitters with these names never kill, even at speed 3.
        foreach (string name in new[] { "Character", "BongBay1", "Zombie2" })
            Assert.NotNull(Hit(name, 3f, 0.6f).GetComponent<Rigidbody2D>());
    }

    [Fact]
    public void ZombieLeftBehindTheCameraIsRemoved()
    {
        Level.Create();
        // After one step the zombie at x = −19.5 remains and the one at x = −20.5 is removed.
        Zombie near = Level.Zombie(new Vector3(-19.5f, 0f)), far = Level.Zombie(new Vector3(-20.5f, 0f));
        Engine.Step();
        Assert.True(near != null && far == null);
    }
}
