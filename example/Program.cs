using UnityEngine;

/// <summary>
/// Plays the engine's part for one level with every piece, and prints what happened to each,
/// read from the scene.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameManager manager = Level.Create();
        Character character = manager.character;

        Floor floor = Level.Piece<Floor>("Floor", new Vector3(-8f, -3f));
        floor.width = 16;
        floor.height = 2;
        TamChong spikes = Level.Piece<TamChong>("TamChong", new Vector3(-2f, -2.5f));
        spikes.size = 4;
        LoXo pad = Level.Piece<LoXo>("LoXo", new Vector3(-6f, -3f));
        pad.jumpForce = 700f;
        Rigidbody2D anchor = Level.Piece<Rigidbody2D>("Anchor", new Vector3(-4f, 3f));
        MocXich hook = Level.Piece<MocXich>("MocXich", new Vector3(-4f, 1.4f));
        hook.weight = 2f;
        hook.material = MaterialType.ERASABLE;
        SoiDay rope = Level.Piece<SoiDay>("SoiDay", anchor.position);
        rope.length = 1.6f;
        foreach (GameObjectBase piece in new GameObjectBase[] { floor, spikes, pad, hook })
            piece.Create();
        ThangMay lift = Level.Elevator(new Vector3(2f, -3f));
        rope.connectObject1 = anchor.gameObject;
        rope.connectObject2 = hook.transform.GetChild(0).gameObject;
        rope.Create();
        RongRoc pulley = Level.Pulley(new Vector3(-1f, 3f), 3f, 1f);
        Zombie zombie = Level.Zombie(new Vector3(5f, -3f));
        TutorialBox box = Level.Piece<TutorialBox>("TutorialBox", Vector3.zero);
        box.tutorialID = "1-1.1";
        box.target = hook.transform;
        box.erasableObjGroup = hook.transform;
        box.tutorialPref = Resources.Load<GameObject>("Prefabs/TutorialHint");
        TutorialObject hint = Level.Piece<TutorialObject>("TutorialObject", Vector3.zero);
        hint.tutorialID = "TutorialHint";
        hint.target = new GameObject("HintTarget").transform;
        hint.target.position = new Vector3(20f, 0f);
        Engine.Step(30);

        Transform floorTile = floor.transform.GetChild(0);
        Debug.Log(string.Format("Floor: {0} tiles, top row {1}, below {2}", floor.transform.childCount,
            floorTile.GetComponent<SpriteRenderer>().sprite.name, floor.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name));
        Debug.Log(string.Format("TamChong: {0} spikes from x {1:F2} to {2:F2}, sprite {3}", spikes.transform.childCount,
            spikes.transform.GetChild(0).position.x, spikes.transform.GetChild(spikes.transform.childCount - 1).position.x,
            spikes.GetComponentInChildren<SpriteRenderer>().sprite.name));

        SpringObject spring = pad.GetComponentInChildren<SpringObject>();
        character.transform.position = spring.top.transform.position + Vector3.up * 0.5f;
        Level.Touch(spring, "OnCollisionEnter2D", character, spring.top.transform.position + Vector3.up * 0.2f);
        Engine.Step();
        Debug.Log(string.Format("LoXo: the character lands on the pad and leaves it at {0:F2} up", character.GetComponent<Rigidbody2D>().velocity.y));

        MocXichPref hookBody = hook.GetComponentInChildren<MocXichPref>();
        rope.transform.GetChild(2).GetComponent<ErasableObject>().Erase();
        Engine.Step();
        Debug.Log(string.Format("MocXich: {0} rope tiles left after the cut, hook falls: {1}", rope.transform.childCount,
            hookBody.GetComponent<Collider2D>().isTrigger));

        float head1 = pulley.dauRongRoc1.transform.position.y, head2 = pulley.dauRongRoc2.transform.position.y;
        pulley.dauRongRoc1.transform.position += Vector3.down * 0.1f;
        Engine.Step(10);
        Debug.Log(string.Format("RongRoc: rope 1 {0:F2}, rope 2 {1:F2}; head 1 moved {2:F2}, head 2 {3:F2}", pulley.soiDay1.length,
            pulley.soiDay2.length, pulley.dauRongRoc1.transform.position.y - head1, pulley.dauRongRoc2.transform.position.y - head2));

        float liftY = lift.transform.position.y;
        lift.gameObject.SendMessage("OnTriggerEnter2D", character.GetComponent<Collider2D>());
        Engine.Step(150);
        Debug.Log(string.Format("ThangMay: the platform rose {0:F2}, {1} arrows hidden", lift.transform.position.y - liftY,
            System.Array.FindAll(Object.FindObjectsOfType<SpriteRenderer>(false), r => r.name == "Arrow(Clone)" && !r.enabled).Length));

        float zombieX = zombie.transform.position.x;
        Level.Touch(zombie, "OnCollisionStay2D", floorTile, zombie.transform.position);
        for (int i = 0; i < 20; i++)
        {
            zombie.transform.position += Vector3.right * zombie.GetComponent<Rigidbody2D>().velocity.x * Time.fixedDeltaTime;
            Engine.Step();
        }
        Rigidbody2D hitter = Level.Piece<Rigidbody2D>("Box", zombie.transform.position + Vector3.right);
        hitter.gameObject.AddComponent<BoxCollider2D>();
        hitter.velocity = new Vector2(-2f, 0f);
        Level.Touch(zombie, "OnCollisionEnter2D", hitter, zombie.transform.position + Vector3.up * 0.6f);
        Engine.Step();
        Debug.Log(string.Format("Zombie: walked {0:F2}, hit by a box: {1} dead, {2} killed in all", zombie.transform.position.x - zombieX,
            Camera.main.GetComponent<CameraController>().diedObjects.Count, GameData.instance.killedZombies));

        UILabel boxLabel = manager.transform.FindChild("UI Root").GetChild(1).GetComponentInChildren<UILabel>();
        Debug.Log("TutorialBox: shows \"" + boxLabel.text + "\"");

        hint.target.position = Vector3.zero;
        Engine.Step(2);
        float pausedScale = Time.timeScale;
        UIEventListener tap = manager.transform.FindChild("UI Root").GetChild(2).GetComponent<UIEventListener>();
        tap.onClick(tap.gameObject);
        Engine.Step(30);
        Debug.Log(string.Format("TutorialObject: time scale {0} while shown, {1} after the tap; hint gone: {2}", pausedScale,
            Time.timeScale, tap == null));
    }
}
