using UnityEngine;

/// <summary>
/// What the level's scene holds around its pieces, built in code as the scene would hold it.
/// </summary>
public static class Level
{
    /// <summary>
    /// An empty scene with a main camera and its CameraController, and a GameManager with its
    /// "UI Root", UI camera, fading start text, Character, material and spring sound.
    /// </summary>
    public static GameManager Create()
    {
        Engine.Reset();
        GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraController>();

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.transform.parent = manager.transform;
        uiRoot.transform.position = new Vector3(0f, 100f, 0f);
        uiRoot.AddComponent<Camera>().orthographicSize = 1f;
        manager.startTimeText = new GameObject("StartTimeText").AddComponent<UILabel>();
        manager.startTimeText.transform.parent = uiRoot.transform;
        TweenAlpha fade = manager.startTimeText.gameObject.AddComponent<TweenAlpha>();
        fade.to = 0f;
        fade.duration = 0.5f;

        manager.character = Piece<Character>("Character", Vector3.zero);
        manager.character.gameObject.AddComponent<Rigidbody2D>();
        manager.character.gameObject.AddComponent<CircleCollider2D>();
        manager.spriteModeMat = new Material { name = "SpriteMode" };
        manager.springAudio = new AudioClip { name = "spring" };
        return manager;
    }

    public static T Piece<T>(string name, Vector3 position) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A contact as the physics engine reports it, delivered to the target's object.
    /// </summary>
    public static void Touch(Component target, string message, Component other, Vector2 point)
    {
        target.gameObject.SendMessage(message, new Collision2D(other.GetComponent<Collider2D>(), point));
    }

    /// <summary>
    /// A two-sided pulley: two stacks 3.25 apart with their Side and Mid children, a rope from each
    /// Side to a head hanging 1 below it, the middle rope, and a hook of the given weight on each head.
    /// </summary>
    public static RongRoc Pulley(Vector3 position, float weight1, float weight2)
    {
        RongRoc pulley = Piece<RongRoc>("RongRoc", position);
        pulley.transStack1_Side = Stack(pulley, "Stack1", Vector3.zero, out pulley.transStack1_Mid, 0.5f);
        pulley.transStack2_Side = Stack(pulley, "Stack2", new Vector3(3.25f, 0f), out pulley.transStack2_Mid, -0.5f);
        pulley.soiDay1 = Child<SoiDayFixedLength>(pulley.transform, "SoiDay1", Vector3.zero);
        pulley.soiDay2 = Child<SoiDayFixedLength>(pulley.transform, "SoiDay2", Vector3.zero);
        pulley.soiDayMiddle = Child<SoiDayFixedLength>(pulley.transform, "SoiDayMiddle", Vector3.zero);
        pulley.soiDayMiddle.connectObject1 = pulley.transStack1_Mid.gameObject;
        pulley.soiDayMiddle.connectObject2 = pulley.transStack2_Mid.gameObject;
        pulley.soiDayMiddle.length = 2.25f;
        pulley.soiDayMiddle.Create();
        pulley.dauRongRoc1 = Head(pulley, "DauRongRoc1", pulley.transStack1_Side, weight1);
        pulley.dauRongRoc2 = Head(pulley, "DauRongRoc2", pulley.transStack2_Side, weight2);
        return pulley;
    }

    static Transform Stack(RongRoc pulley, string name, Vector3 position, out Transform mid, float midX)
    {
        Transform stack = Child<Transform>(pulley.transform, name, position);
        mid = Child<Transform>(stack, "Mid", new Vector3(midX, 0f));
        return Child<Transform>(stack, "Side", Vector3.zero);
    }

    static DauRongRoc Head(RongRoc pulley, string name, Transform side, float weight)
    {
        DauRongRoc head = Child<DauRongRoc>(pulley.transform, name, side.localPosition + side.parent.localPosition + Vector3.down);
        head.gameObject.AddComponent<Rigidbody2D>();
        MocXich hook = Child<MocXich>(head.transform, "MocXich", Vector3.zero);
        hook.weight = weight;
        hook.Create();
        head.connectedItems = new[] { hook.GetComponentInChildren<Rigidbody2D>() };
        return head;
    }

    static T Child<T>(Transform parent, string name, Vector3 localPosition) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// An elevator three tiles wide that rides 2 up at one unit a second, half a second after the
    /// character steps on.
    /// </summary>
    public static ThangMay Elevator(Vector3 position)
    {
        ThangMay lift = Piece<ThangMay>("ThangMay", position);
        lift.size = 3;
        lift.speed = 1f;
        lift.direction = 1;
        lift.distance = 2f;
        lift.delayTime = 0.5f;
        lift.Create();
        return lift;
    }

    /// <summary>
    /// A zombie with its body, collider and model child, its feet at position.
    /// </summary>
    public static Zombie Zombie(Vector3 position)
    {
        Zombie zombie = Piece<Rigidbody2D>("Zombie", position).gameObject.AddComponent<Zombie>();
        zombie.gameObject.AddComponent<CircleCollider2D>().offset = new Vector2(0f, 0.5f);
        zombie.speed = 1;
        zombie.direction = 0;
        zombie.model = Child<SkinnedMeshRenderer>(zombie.transform, "Model", Vector3.zero).transform;
        return zombie;
    }
}
