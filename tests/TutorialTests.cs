/*
 * Tests the TutorialBox and TutorialObject hints through the hint that appears as the second child
 * of "UI Root". Box and Hinted set a piece's target and ids, then run 30 steps so any hint has a
 * chance to appear before the test checks it. AssertOver compares where the hint and its target
 * land on screen under their two cameras.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    // The hint under "UI Root" beside the start text, or null.
    static Transform Hint(GameManager manager)
    {
        // Child 0 is the start text, so a hint counts as present only when a second child exists.
        Transform uiRoot = manager.transform.Find("UI Root");
        return uiRoot.childCount > 1 ? uiRoot.GetChild(1) : null;
    }

    static void AssertOver(Vector3 world, Transform hint)
    {
        Camera uiCamera = GameManager.instance.GetComponentInChildren<Camera>();
        // The hint is drawn by the UI camera and the target by the main camera, so they are
        // compared as viewport points rather than world positions.
        Scene.Near(Camera.main.WorldToViewportPoint(world), uiCamera.WorldToViewportPoint(hint.position));
    }

    static TutorialBox Box(string tutorialID, out ErasableObject erasable)
    {
        TutorialBox box = Level.Piece<TutorialBox>("TutorialBox", Vector3.zero);
        box.tutorialID = tutorialID;
        box.target = new GameObject("Target").transform;
        box.target.position = new Vector3(2f, 1f);
        box.erasableObjGroup = new GameObject("Group").transform;
        erasable = Level.Piece<ErasableObject>("Erasable", Vector3.zero);
        erasable.transform.parent = box.erasableObjGroup;
        // The target sits at (2,1), and the group holds the single erasable that can dismiss the
        // box.
        box.tutorialPref = Resources.Load<GameObject>("Prefabs/TutorialHint");
        Engine.Step(30);
        return box;
    }

    [Fact]
    public void TutorialBoxShowsWhenTheCharacterComesAndFadesWhenErased()
    {
        GameManager manager = Level.Create();
        manager.character.transform.position = new Vector3(-3f, 0f);
        ErasableObject erasable;
        TutorialBox box = Box("1-1.2", out erasable);
        Assert.Null(Hint(manager));

        manager.character.transform.position = new Vector3(-1f, 0f);
        Engine.Step();
        // The NotEqual check makes sure the label shows localized text, not the raw key.
        Assert.Equal(Localization.Get("tutorial_1.1.2"), Hint(manager).GetComponentInChildren<UILabel>().text);
        Assert.NotEqual("tutorial_1.1.2", Hint(manager).GetComponentInChildren<UILabel>().text);
        box.target.position = new Vector3(-2f, 3f);
        Engine.Step();
        // The hint follows a moved target and stays one unit above it.
        AssertOver(box.target.position + Vector3.up, Hint(manager));

        erasable.Erase();
        Engine.Step(10);
        // Ten steps after the erase, the hint is partway through a fade. It is gone 20 steps later
        // and does not come back.
        Assert.InRange(Hint(manager).GetComponent<UIPanel>().alpha, 0.1f, 0.9f);
        Engine.Step(20);
        Assert.Null(Hint(manager));
        Engine.Step(10);
        Assert.Null(Hint(manager));
    }

    [Fact]
    public void TutorialBoxShowConditions()
    {
        ErasableObject erasable;
        // These ids show a hint as soon as the box is built.
        foreach (string id in new[] { "1-1.1", "1-10", "2-2" })
        {
            Level.Create();
            Box(id, out erasable);
            Assert.NotNull(Hint(GameManager.instance));
        }

        GameManager manager = Level.Create();
        // "1-11" waits until star becomes 1. "2-1" then waits about 200 steps more: it is still
        // hidden at 195 and shown by 205.
        Box("1-11", out erasable);
        Assert.Null(Hint(manager));
        manager.star = 1;
        Engine.Step();
        Assert.NotNull(Hint(manager));

        manager = Level.Create();
        Box("2-1", out erasable);
        manager.star = 1;
        Engine.Step(195);
        Assert.Null(Hint(manager));
        Engine.Step(10);
        Assert.NotNull(Hint(manager));

        manager = Level.Create();
        TutorialBox box = Box("9-9", out erasable);
        Assert.Null(Hint(manager));

        // An id that would otherwise show stays hidden once its target is destroyed.
        box.tutorialID = "1-10";
        Engine.Step();
        Object.Destroy(box.target.gameObject);
        Engine.Step(30);
        Assert.Null(Hint(manager));
    }

    // A hint over a target at position, or over a group when one is given.
    static TutorialObject Hinted(Vector3 position, string tutorialID = "TutorialHint", Transform groupTarget = null)
    {
        TutorialObject hint = Level.Piece<TutorialObject>("TutorialObject", Vector3.zero);
        hint.tutorialID = tutorialID;
        hint.tutorialOffset = Vector3.up;
        hint.groupTarget = groupTarget;
        // A group target replaces the single target, so only one of them is set.
        if (groupTarget == null)
        {
            hint.target = new GameObject("Target").transform;
            hint.target.position = position;
        }
        Engine.Step(30);
        return hint;
    }

    [Fact]
    public void TutorialObjectPausesTheGameUntilTapped()
    {
        GameManager manager = Level.Create();
        // A target at x = 4 shows no hint, while one at x = 2 does.
        TutorialObject hint = Hinted(new Vector3(4f, 0f));
        Assert.Null(Hint(manager));

        hint.target.position = new Vector3(2f, 0f);
        Engine.Step(2);
        Transform shown = Hint(manager);
        // The hint sits at the target plus tutorialOffset, which is (2,1). The game is paused with
        // timeScale 0 while the hint shows.
        AssertOver(new Vector3(2f, 1f), shown);
        Assert.Equal(UITweener.Style.PingPong, shown.GetComponentInChildren<UILabel>().GetComponent<TweenAlpha>().style);
        Assert.Equal(1f, shown.GetComponent<UIPanel>().alpha);
        Assert.Equal(0f, Time.timeScale);

        // Tapping the hint resumes time right away. The hint lingers for more than 24 steps and is
        // gone by 27.
        shown.GetComponent<UIEventListener>().onClick(shown.gameObject);
        Assert.Equal(1f, Time.timeScale);
        Engine.Step(24);
        Assert.NotNull(Hint(manager));
        Engine.Step(3);
        Assert.Null(Hint(manager));
    }

    [Fact]
    public void TutorialObjectDismissals()
    {
        GameManager manager = Level.Create();
        ErasableObject erasable = Level.Piece<ErasableObject>("Erasable", Vector3.zero);
        erasable.transform.parent = new GameObject("Group").transform;
        TutorialObject hint = Hinted(Vector3.zero, "TutorialHint", erasable.transform.parent);
        Assert.Equal(0f, Time.timeScale);
        // Erasing the group's erasable also resumes time and removes the hint.
        erasable.Erase();
        Assert.Equal(1f, Time.timeScale);
        Engine.Step(27);
        Assert.Null(Hint(manager));

        manager = Level.Create();
        hint = Hinted(Vector3.zero);
        Object.Destroy(hint.target.gameObject);
        Engine.Step(2);
        Assert.Equal(1f, Time.timeScale);

        manager = Level.Create();
        // An unknown id only logs "missing tutorial ID" and shows nothing.
        string log = Scene.Logged(() => Hinted(Vector3.zero, "NoSuchHint"));
        Assert.Contains("missing tutorial ID", log);
        Assert.Null(Hint(manager));

        Level.Create();
        hint = Hinted(new Vector3(4f, 0f));
        // Destroying the target of a hint that never showed still leaves time running.
        Object.Destroy(hint.target.gameObject);
        Engine.Step(2);
        Assert.Equal(1f, Time.timeScale);
    }
}
