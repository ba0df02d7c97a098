using UnityEngine;

/// <summary>
/// The level's manager: its sprites, materials and sounds, the character, the stars, the start
/// text, and the "UI Root" that the hints are shown under.
/// </summary>
public class GameManager : MonoBehaviour {

    public static GameManager instance;

    public Material spriteModeMat;
    public AudioClip springAudio;
    public Character character;
    public int star;
    public UILabel startTimeText;
    bool tutorialBoxesShown;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Tutorial boxes hide themselves in Start; they come back once the start text has faded,
        // as TutorialObject's hints wait for it.
        if (!tutorialBoxesShown && startTimeText.alpha < 0.5f)
        {
            tutorialBoxesShown = true;
            foreach (TutorialBox box in FindObjectsOfType<TutorialBox>(true))
                box.gameObject.SetActive(true);
        }
    }

    public static Sprite GetSprite(string spriteName)
    {
        return Resources.Load<Sprite>("Sprites/" + spriteName);
    }

    /// <summary>
    /// The position under the UI camera that shows over the world point seen by the main camera.
    /// </summary>
    public static Vector3 GetNGUIPosFromWorldPos(Vector3 worldPos)
    {
        Camera uiCamera = instance.transform.FindChild("UI Root").GetComponentInChildren<Camera>();
        return uiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(worldPos));
    }
}
