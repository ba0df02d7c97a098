/*
 * Checks the level pieces Floor, TamChong, LoXo and MocXich, each on a fresh level from
 * Level.Create: the tiles and parts that Create and one Engine.Step lay out, their sprites, sizes,
 * sorting and layer, and what rebuilding with new settings leaves. The spring pad tests also
 * deliver a collision through Level.Touch and read the body's speed and the top's height after one
 * more step.
 */
using UnityEngine;
using Xunit;

public class PieceTests
{
    [Fact]
    public void FloorLaysTilesFromTheTopLeftCornerAndShowsTheTopRow()
    {
        Level.Create();
        Floor floor = Level.Piece<Floor>("Floor", new Vector3(1f, 2f));
        floor.width = 3;
        floor.height = 2;
        floor.Create();
        Engine.Step();

        Assert.Equal(6, floor.transform.childCount);
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 2; j++)
            {
                Transform tile = floor.transform.Find(i + "x" + j);
                Vector2 size = tile.GetComponent<BoxCollider2D>().size;
                // Tile centre = (1 + w(i + 0.5), 2 − h(j + 0.5)): tiles run right and down from
                // the piece's point, its top-left corner, and row j = 0 is the top row with its
                // own sprite.
                Scene.Near(new Vector3(1f + size.x * (i + 0.5f), 2f - size.y * (j + 0.5f)), tile.position);
                SpriteRenderer sr = tile.GetComponent<SpriteRenderer>();
                Assert.Equal(j == 0 ? "BG_sannha01" : "BG_sannha02", sr.sprite.name);
                Assert.Equal(3, sr.sortingOrder);
            }

        floor.width = 2;
        floor.height = 1;
        floor.Create();
        // No step runs before this count, so the old six tiles must leave the hierarchy within
        // Create itself; Object.Destroy in these stubs only queues an object for the end of the
        // frame.
        Assert.Equal(2, floor.transform.childCount);
    }

    [Fact]
    public void SpikeRowLaysItsTilesToTheRight()
    {
        Level.Create();
        TamChong spikes = Level.Piece<TamChong>("TamChong", Vector3.zero);
        spikes.size = 4;
        spikes.Create();
        Engine.Step();

        Assert.Equal(4, spikes.transform.childCount);
        for (int i = 0; i < 4; i++)
        {
            Transform tile = spikes.transform.GetChild(i);
            Vector2 size = tile.GetComponent<BoxCollider2D>().size;
            // Tile i centres at (w/2 + w·i, −h/2): the row runs right from the piece's origin with
            // its top edge on y = 0.
            Scene.Near(new Vector3(size.x / 2 + size.x * i, -size.y / 2), tile.position);
            Assert.Equal("TamChong", tile.GetComponent<SpriteRenderer>().sprite.name);
        }
    }

    static SpringObject Pad()
    {
        LoXo pad = Level.Piece<LoXo>("LoXo", new Vector3(3f, -1f));
        pad.jumpForce = 700f;
        pad.Create();
        Engine.Step();
        return pad.GetComponentInChildren<SpringObject>();
    }

    [Fact]
    public void SpringPadIsBuiltWithItsForceSpritesAndLegs()
    {
        Level.Create();
        SpringObject spring = Pad();

        Assert.Equal(1, spring.transform.parent.childCount);
        Assert.Equal(700f, spring.force);
        foreach (SpriteRenderer sr in spring.GetComponentsInChildren<SpriteRenderer>())
            Assert.Equal(sr.name == "Top" ? "LoXo_R" : sr.name == "Center" ? "LoXo_Main" : "LoXo_L", sr.sprite.name);
        // The "(Clone)" suffix shows the legs are made by Instantiate and placed beside the top
        // under the same parent.
        Assert.NotNull(spring.top.transform.parent.Find("ChanLoXo(Clone)"));
    }

    // The character lands on the pad: the host delivers the contact above the top.
    static Rigidbody2D Land(SpringObject spring, float mass, float rising)
    {
        Rigidbody2D body = GameManager.instance.character.GetComponent<Rigidbody2D>();
        body.mass = mass;
        body.velocity = new Vector2(0f, rising);
        body.position = spring.top.transform.position + Vector3.up * 0.5f;
        Level.Touch(spring, "OnCollisionEnter2D", body, spring.top.transform.position + Vector3.up * 0.2f);
        Engine.Step();
        return body;
    }

    [Fact]
    public void SpringPadLaunchesTheCharacterThatLandsOnIt()
    {
        Level.Create();
        SpringObject spring = Pad();
        float top = spring.top.transform.position.y;
        Rigidbody2D body = null;

        string log = Scene.Logged(() => body = Land(spring, 1f, 0f));

        // The landing must push the top a full unit down and throw the body up at 4 or more.
        Scene.Near(top - 1f, spring.top.transform.position.y);
        Assert.True(body.velocity.y >= 4f);
        Assert.Contains("spring", log);
    }

    [Fact]
    public void SpringPadSkipsHeavyAndRisingBodiesAndClampsItsTop()
    {
        Level.Create();
        // A body of mass 10 keeps its 0 vertical speed and one already rising at 2 keeps 2: the
        // pad launches neither.
        Assert.Equal(0f, Land(Pad(), 10f, 0f).velocity.y);
        Level.Create();
        Assert.Equal(2f, Land(Pad(), 1f, 2f).velocity.y);

        Level.Create();
        SpringObject spring = Pad();
        // Pushed 1 below the bottom, the top must come back to bottom + 0.3; pushed 3 above, it
        // must be held at bottom + 1.5, so after a step its local height stays in that range.
        spring.top.transform.localPosition = spring.bottomObj.transform.localPosition + Vector3.down;
        Engine.Step();
        Scene.Near(spring.bottomObj.transform.localPosition.y + 0.3f, spring.top.transform.localPosition.y);
        spring.top.transform.localPosition = spring.bottomObj.transform.localPosition + Vector3.up * 3f;
        Engine.Step();
        Scene.Near(spring.bottomObj.transform.localPosition.y + 1.5f, spring.top.transform.localPosition.y);
    }

    [Fact]
    public void HookIsBuiltWithItsWeightEraserLayerAndCollider()
    {
        GameManager manager = Level.Create();
        MocXich hook = Level.Piece<MocXich>("MocXich", Vector3.zero);
        hook.weight = 2.5f;
        hook.material = MaterialType.ERASABLE;
        hook.Create();
        Engine.Step();

        Assert.Equal(1, hook.transform.childCount);
        Transform body = hook.transform.Find("MocXichPref(Clone)");
        Assert.Equal(2.5f, body.GetComponent<Rigidbody2D>().mass);
        Assert.NotNull(body.GetComponent<ErasableObject>());
        SpriteRenderer sr = hook.GetComponentInChildren<SpriteRenderer>();
        Assert.Equal("mocxich", sr.sprite.name);
        // The same instance, which holds because Renderer.material in these stubs is a plain field
        // returning what was set.
        Assert.Same(manager.spriteModeMat, sr.material);
        Assert.Equal(1, sr.sortingOrder);
        Assert.Equal(LayerMask.NameToLayer("MocXich"), body.gameObject.layer);
        CircleCollider2D circle = body.GetComponent<CircleCollider2D>();
        Assert.True(circle.offset == new Vector2(0f, -0.16f) && circle.radius == 0.25f && !circle.isTrigger);
        Scene.Near(new Vector3(0f, -0.16f), body.GetChild(0).localPosition);

        hook.material = MaterialType.NONE_ERASE;
        // Rebuilding with NONE_ERASE must leave no ErasableObject under the hook, so Create has to
        // clear what the ERASABLE build attached.
        hook.Create();
        Assert.Null(hook.GetComponentInChildren<ErasableObject>());
    }
}
