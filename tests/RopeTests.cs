/*
 * Tests rope pieces built through Level.Piece and advanced with Engine.Step: plain and
 * fixed-length ropes, MocXich hooks that hang on ropes, and the RongRoc pulley. Each test starts
 * from a fresh Level.Create(). Body and Rope build a rope between two ends. HookOnTwoRopes hangs
 * one hook body on two ropes. The pulley tests read public fields, and one private field, to check
 * that rope length moves from one side to the other.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RopeTests
{
    /// <summary>
    /// Makes a Rigidbody2D piece to serve as a rope end. Parenting it lets a test tie the end's
    /// fate to another object, such as the crate or balloon in the break test.
    /// </summary>
    static GameObject Body(string name, Vector3 position, Transform parent = null)
    {
        Rigidbody2D body = Level.Piece<Rigidbody2D>(name, position);
        body.transform.parent = parent;
        return body.gameObject;
    }

    /// <summary>
    /// Create runs only after both ends and the length are set, so the tiles are laid out from
    /// those values.
    /// </summary>
    static SoiDay Rope(GameObject from, GameObject to, float length)
    {
        SoiDay rope = Level.Piece<SoiDay>("SoiDay", Vector3.zero);
        rope.connectObject1 = from;
        rope.connectObject2 = to;
        rope.length = length;
        rope.Create();
        return rope;
    }

    [Fact]
    public void RopeSpreadsHingedTilesBetweenItsEnds()
    {
        Level.Create();
        GameObject from = Body("From", new Vector3(1f, 2f)), to = new GameObject("To");
        to.transform.position = new Vector3(2.6f, 2f);
        SoiDay rope = Rope(from, to, 1.6f);
        // Create runs a second time here, because Rope already called it once. The child count of
        // 5 and Assert.Single on the hinges below check that rebuilding neither duplicates tiles
        // nor adds a second hinge to the far end.
        rope.Create();

        Assert.Equal(5, rope.transform.childCount);
        Rigidbody2D previous = from.GetComponent<Rigidbody2D>();
        // With 1.6 units over 5 tiles, the spacing is 0.32. Tile i sits at x = 1 + 0.32(i+1),
        // which gives 1.32, 1.64, 1.96, 2.28 and 2.60, so the last tile lands on the end at x =
        // 2.6. Each tile hinges to the body before it, starting with the from end.
        for (int i = 0; i < 5; i++)
        {
            Transform tile = rope.transform.GetChild(i);
            Scene.Near(new Vector3(1f + 0.32f * (i + 1), 2f), tile.position);
            Assert.Same(previous, tile.GetComponent<HingeJoint2D>().connectedBody);
            Assert.Same(previous.gameObject, tile.GetComponent<RopeTile>().toObject);
            previous = tile.GetComponent<Rigidbody2D>();
        }
        Assert.Single(to.GetComponents<HingeJoint2D>());
        Assert.Same(previous, to.GetComponent<HingeJoint2D>().connectedBody);

        // A bare GameObject with no Rigidbody2D as the first end still gets tiles (2 for length
        // 0.6), but the first hinge is left with a null connectedBody.
        rope = Rope(new GameObject("Wall"), to, 0.6f);
        Assert.Equal(2, rope.transform.childCount);
        Assert.Null(rope.transform.GetChild(0).GetComponent<HingeJoint2D>().connectedBody);
    }

    [Fact]
    public void FixedLengthRopeStretchesItsJointsOrRebuilds()
    {
        Level.Create();
        SoiDayFixedLength rope = Level.Piece<SoiDayFixedLength>("Rope", Vector3.zero);
        rope.connectObject1 = Body("From", Vector3.zero);
        rope.connectObject2 = new GameObject("To");
        rope.length = 1f;
        int erased = 0;
        rope.OnEraseRopeTiles = () => erased++;
        rope.Create();
        // A length of 1 gives 3 tiles, so each DistanceJoint2D holds 1/3.
        Transform first = rope.transform.GetChild(0);
        Assert.Equal(3, rope.transform.childCount);
        Scene.Near(1f / 3, first.GetComponent<DistanceJoint2D>().distance);

        // A small change keeps the same tiles, checked by the same first child. It only rescales
        // every joint, to 0.95/3 ≈ 0.317.
        rope.UpdateLength(0.95f);
        Assert.Same(first, rope.transform.GetChild(0));
        Assert.Equal(3, rope.transform.childCount);
        foreach (DistanceJoint2D joint in rope.GetComponentsInChildren<DistanceJoint2D>())
            Scene.Near(0.95f / 3, joint.distance);

        // At 0.8 the rope is rebuilt with 2 tiles at 0.4 each. Erasing one of them fires
        // OnEraseRopeTiles exactly once.
        rope.UpdateLength(0.8f);
        Assert.Equal(2, rope.transform.childCount);
        Scene.Near(0.4f, rope.transform.GetChild(1).GetComponent<DistanceJoint2D>().distance);
        rope.transform.GetChild(1).GetComponent<ErasableObject>().Erase();
        Assert.Equal(1, erased);
    }

    /// <summary>
    /// The hook's first child is the body both ropes attach to. The step lets that body register
    /// its ropes before the caller inspects dayNoiArray.
    /// </summary>
    static MocXichPref HookOnTwoRopes(out SoiDay rope1, out SoiDay rope2, GameObject end1, GameObject end2)
    {
        MocXich hook = Level.Piece<MocXich>("MocXich", new Vector3(0f, -2f));
        hook.Create();
        GameObject body = hook.transform.GetChild(0).gameObject;
        rope1 = Rope(end1, body, 1f);
        rope2 = Rope(end2, body, 1f);
        Engine.Step();
        return body.GetComponent<MocXichPref>();
    }

    [Fact]
    public void HookFallsOnceBothItsRopesAreCut()
    {
        Level.Create();
        SoiDay rope1, rope2;
        MocXichPref hook = HookOnTwoRopes(out rope1, out rope2, Body("A", new Vector3(-1f, 0f)), Body("B", new Vector3(1f, 0f)));
        // The ropes are listed in attach order, so isBrokeArray index 0 refers to rope1.
        Assert.Equal(new Transform[] { rope1.transform, rope2.transform }, hook.dayNoiArray);

        rope1.transform.GetChild(1).GetComponent<ErasableObject>().Erase();
        Assert.Equal(new[] { true, false }, hook.isBrokeArray);
        // The hook's collider stays solid while one rope still holds. It turns into a trigger only
        // once both entries are broken.
        Assert.False(hook.GetComponent<Collider2D>().isTrigger);
        rope2.transform.GetChild(0).GetComponent<ErasableObject>().Erase();
        Assert.True(hook.GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void RopeBreaksWhenTheObjectAtItsFirstEndIsErasedOrDestroyed()
    {
        Level.Create();
        ErasableObject crate = Level.Piece<ErasableObject>("Crate", new Vector3(-1f, 0f));
        BongBayPref balloon = Level.Piece<BongBayPref>("BongBay", new Vector3(1f, 0f));
        SoiDay rope1, rope2;
        // Each rope's first end is parented under a crate or a balloon. Removing that parent is
        // what breaks the rope, with no tile being erased.
        MocXichPref hook = HookOnTwoRopes(out rope1, out rope2, Body("A", crate.transform.position, crate.transform), Body("B", balloon.transform.position, balloon.transform));

        crate.Erase();
        Assert.Equal(new[] { true, false }, hook.isBrokeArray);
        Object.Destroy(balloon.gameObject);
        // Object.Destroy takes effect at the end of the frame, so a step is needed before the
        // second break shows.
        Engine.Step();
        Assert.True(hook.GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void StaticHookFallsWhenItsAnchorIsErased()
    {
        Level.Create();
        MocXich hook = Level.Piece<MocXich>("MocXich", Vector3.zero);
        hook.Create();
        MocXichPref body = hook.GetComponentInChildren<MocXichPref>();
        // With isDynamic false the body is held kinematic by its anchor after one step. Erasing
        // the anchor releases it.
        body.isDynamic = false;
        body.MocXichAnchor = Level.Piece<ErasableObject>("Anchor", Vector3.up);
        Engine.Step();
        Assert.True(body.GetComponent<Rigidbody2D>().isKinematic);

        body.MocXichAnchor.Erase();
        Assert.False(body.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void PulleyMovesTheHeavierHeadDownAndKeepsTheRopeLength()
    {
        Level.Create();
        RongRoc pulley = Level.Pulley(new Vector3(-1f, 3f), 3f, 1f);
        Engine.Step();
        Assert.NotNull(pulley.transStack1_Side.Find("daunoi_1"));
        Assert.NotNull(pulley.transStack2_Side.Find("truc_2"));
        Assert.NotNull(pulley.transform.Find("thanh_ngang"));
        Assert.Equal(3, pulley.soiDay1.transform.childCount);
        Assert.Same(pulley.soiDay2.transform, pulley.dauRongRoc2.connectedItems[0].GetComponent<MocXichPref>().dayNoiArray[0]);
        float length1 = pulley.soiDay1.length, length2 = pulley.soiDay2.length;
        float head1 = pulley.dauRongRoc1.transform.position.y, head2 = pulley.dauRongRoc2.transform.position.y;

        // The 0.1 nudge on head 1 starts the pulley running. Over 10 steps, rope 1 gains 0.4 and
        // rope 2 loses 0.4, so their total stays the same. Head 1 ends 0.5 lower (the nudge plus
        // 0.4) and head 2 ends 0.4 higher.
        pulley.dauRongRoc1.transform.position += Vector3.down * 0.1f;
        Engine.Step(10);

        Scene.Near(length1 + 0.4f, pulley.soiDay1.length);
        Scene.Near(length2 - 0.4f, pulley.soiDay2.length);
        Scene.Near(head1 - 0.5f, pulley.dauRongRoc1.transform.position.y);
        Scene.Near(head2 + 0.4f, pulley.dauRongRoc2.transform.position.y);

        // Once a tile of the middle rope is erased, rope 1's length stays where it was over the
        // next 5 steps.
        pulley.soiDayMiddle.transform.GetChild(0).GetComponent<ErasableObject>().Erase();
        Engine.Step(5);
        Scene.Near(length1 + 0.4f, pulley.soiDay1.length);
    }

    [Fact]
    public void PulleyWithACutRopeLetsTheOtherRunUntilItBreaks()
    {
        Level.Create();
        RongRoc pulley = Level.Pulley(new Vector3(-1f, 3f), 1f, 3f);
        Engine.Step();
        pulley.dauRongRoc2.transform.position += Vector3.down * 0.1f;
        float length2 = pulley.soiDay2.length;

        pulley.soiDay1.transform.GetChild(0).GetComponent<ErasableObject>().Erase();
        // lengthMax is private, so it is read through reflection. After rope 1 is cut, head 1
        // keeps 2 remaining tiles, and entry 1 equals one tile (1/3) plus rope 2's current length.
        float[] lengthMax = (float[])typeof(RongRoc).GetField("lengthMax", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pulley);
        Assert.Equal(2, pulley.dauRongRoc1.remainRopeTiles.Count);
        Scene.Near(1f / 3 + length2, lengthMax[1]);

        Engine.Step();
        // One step adds 0.06 to rope 2, and the cut rope 1 loses all its tiles.
        Scene.Near(length2 + 0.06f, pulley.soiDay2.length);
        Assert.Equal(0, pulley.soiDay1.transform.childCount);

        MocXichPref hook2 = pulley.dauRongRoc2.connectedItems[0].GetComponent<MocXichPref>();
        // Steps until the hook falls. The 5-unit cap stops the loop if it never does.
        while (!hook2.GetComponent<Collider2D>().isTrigger && pulley.soiDay2.length < 5f)
            Engine.Step();
        Assert.True(pulley.soiDay2.length >= lengthMax[1] + 2.25f);
        // The tile count follows the length at 0.3 per tile, minus one. For example, a length of
        // 3.1 gives floor(10.33) − 1 = 9 tiles.
        Assert.Equal(Mathf.FloorToInt(pulley.soiDay2.length / 0.3f) - 1, pulley.soiDay2.transform.childCount);
    }

    [Fact]
    public void PulleyHeadRules()
    {
        Level.Create();
        MocXichPref hook = Level.Piece<MocXichPref>("Hook", Vector3.zero);
        // GetIsBroken is true only when every rope is broken, and it is also true for an empty
        // array.
        hook.isBrokeArray = new[] { true, true };
        Assert.True(hook.GetIsBroken());
        hook.isBrokeArray = new[] { true, false };
        Assert.False(hook.GetIsBroken());
        hook.isBrokeArray = new bool[0];
        Assert.True(hook.GetIsBroken());

        DauRongRoc head = Level.Piece<DauRongRoc>("Head", Vector3.zero);
        head.startStack = Level.Piece<DistanceJoint2D>("Stack", Vector3.up).transform;
        Assert.Equal(0f, head.GetRemainLength());

        // GetLucKeo adds the connected item's mass to the connected character's mass: 3 + 2 = 5.
        head.connectedItems = new[] { hook.gameObject.AddComponent<Rigidbody2D>() };
        hook.GetComponent<Rigidbody2D>().mass = 3f;
        hook.connectedChar = GameManager.instance.character;
        hook.connectedChar.GetComponent<Rigidbody2D>().mass = 2f;
        Assert.Equal(5f, head.GetLucKeo());

        List<RopeTile> tiles = new List<RopeTile>();
        for (int i = 0; i < 3; i++)
            tiles.Add(Level.Piece<DistanceJoint2D>("Tile", Vector3.zero).gameObject.AddComponent<RopeTile>());
        head.remainRopeTiles = new List<RopeTile>(tiles);
        // A negative length leaves all 3 tiles. At 0.35 the head keeps one tile stretched to 0.35,
        // and the extra tiles are destroyed after the next step. At 0.9 the single tile is
        // stretched again, and no tile is added.
        head.SetRemainLength(-1f);
        Assert.Equal(3, head.remainRopeTiles.Count);
        head.SetRemainLength(0.35f);
        Assert.Equal(1, head.remainRopeTiles.Count);
        Scene.Near(0.35f, tiles[0].GetComponent<DistanceJoint2D>().distance);
        Engine.Step();
        Assert.True(tiles[1] == null && tiles[2] == null);
        head.SetRemainLength(0.9f);
        Assert.Equal(1, head.remainRopeTiles.Count);
        Scene.Near(0.9f, tiles[0].GetComponent<DistanceJoint2D>().distance);
    }
}
