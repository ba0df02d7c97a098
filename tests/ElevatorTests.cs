/*
 * Checks the ThangMay lift and its ThangMayArrow column, each test on a fresh level from
 * Level.Create: the parts that building attaches and the tiles laid out by the first Engine.Step,
 * a delayed climb once the character enters the trigger, and arrows that fade in one by one and
 * hide below a point. The trigger is sent with SendMessage, since the physics stub delivers no
 * contacts itself.
 */
using UnityEngine;
using Xunit;

public class ElevatorTests
{
    [Fact]
    public void ElevatorIsBuiltOnceWithItsBarTriggerAndMotion()
    {
        Level.Create();
        ThangMay lift = Level.Elevator(new Vector3(1f, -2f));
        // The Single checks below mean building must leave exactly one of each part, not a stack.
        lift.Create();

        ThanhNgang bar = Assert.Single(lift.GetComponents<ThanhNgang>());
        Assert.True(bar.size == 3 && bar.material == MaterialType.NONE_ERASE && bar.fixPosition);
        Assert.Equal(1, lift.transform.childCount);
        BoxCollider2D trigger = Assert.Single(lift.GetComponents<BoxCollider2D>());
        Assert.True(trigger.isTrigger && trigger.size == new Vector2(2.7f, 0.6f) && trigger.offset == new Vector2(1.5f, 0.2f));
        ThangMayObject motion = Assert.Single(lift.GetComponents<ThangMayObject>());
        Assert.True(motion.speed == 1f && motion.distance == 2f && motion.direction == 1 && motion.delayTime == 0.5f);

        Engine.Step();
        Transform tiles = lift.transform.GetChild(0);
        Assert.Equal(3, tiles.childCount);
        string[] sprites = { "Platform_ThangMay_L", "Platform_ThangMay_Main", "Platform_ThangMay_R" };
        for (int i = 0; i < 3; i++)
        {
            // Tile i sits at the lift's x + 0.5 + i: with the lift at x = 1 the centres are 1.5,
            // 2.5 and 3.5, three unit tiles from its left edge, and the trigger's 1.5 offset is
            // their middle.
            Scene.Near(lift.transform.position.x + 0.5f + i, tiles.GetChild(i).position.x);
            Assert.Equal(sprites[i], tiles.GetChild(i).GetComponent<SpriteRenderer>().sprite.name);
        }
    }

    [Fact]
    public void ElevatorRidesUpWhenTheCharacterStepsOn()
    {
        GameManager manager = Level.Create();
        ThangMay lift = Level.Elevator(new Vector3(1f, -2f));
        Engine.Step();
        float start = lift.transform.position.y;

        lift.gameObject.SendMessage("OnTriggerEnter2D", manager.character.GetComponent<Collider2D>());
        // Read as 0.02 s frames from Time, 24 steps are 0.48 s, inside the 0.5 s delayTime, so the
        // lift must still rest; 3 more make 0.54 s and it must have begun to rise.
        Engine.Step(24);
        Assert.Equal(start, lift.transform.position.y);
        Engine.Step(3);
        Assert.True(lift.transform.position.y > start);
        // At speed 1 the 2-unit distance takes about 2 s, well within 150 more steps, so the lift
        // must end at start + 2 without overshooting.
        Engine.Step(150);
        Scene.Near(start + 2f, lift.transform.position.y);
        foreach (SpriteRenderer arrow in Object.FindObjectsOfType<ThangMayArrow>(false)[0].GetComponentsInChildren<SpriteRenderer>())
            Assert.False(arrow.enabled);
    }

    [Fact]
    public void ArrowsFadeInFromTheBottomAndHideBelowAPoint()
    {
        Level.Create();
        ThangMayArrow column = Level.Piece<ThangMayArrow>("Arrows", new Vector3(2f, 1f));
        column.Init(2f);
        SpriteRenderer[] arrows = column.GetComponentsInChildren<SpriteRenderer>();
        Assert.Equal(3, arrows.Length);
        for (int i = 0; i < 3; i++)
        {
            Scene.Near(new Vector3(2f, 1f + 0.6f * i), arrows[i].transform.position);
            Assert.Equal(0f, arrows[i].color.a);
        }

        Engine.Step();
        Assert.True(arrows[0].color.a > 0f && arrows[1].color.a == 0f);
        Engine.Step(13);
        Assert.True(arrows[1].color.a > 0f && arrows[2].color.a == 0f);

        // The arrows stand at y 1.0, 1.6 and 2.2; a point at y 1.7 hides the two below it and
        // leaves only the top one shown.
        column.DeleteArrow(new Vector3(0f, 1.7f));
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(arrows, a => a.enabled));
    }
}
