/*
 * Shows a hint prefab loaded from Resources by tutorialID, pauses the game while it is visible,
 * and removes it when tapped or when its target is gone. Start removes the component when it has
 * neither target nor groupTarget. Update waits until the target is left of two-thirds of the
 * screen width, then InitTutorial builds the hint, pins it at the target position captured at that
 * moment and subscribes to erase events under groupTarget. DisappearTut runs once: it restores the
 * time scale and fades the hint out before destroying it.
 */
using UnityEngine;

public class TutorialObject : MonoBehaviour {

    public string tutorialID;
    public Vector3 tutorialOffset;
    public Transform target;
    public Transform groupTarget;

    GameObject tutorialObj;
    Vector3 targetPos;
    bool disappeared;
    bool inited;
    TweenAlpha twLabel;
    /// <summary>
    /// Set once the hint has resumed time and never cleared, so after that Update does not pause
    /// again.
    /// </summary>
    bool unpaused;
    public float tutorialScale = 1f;

	// Use this for initialization
	void Start () {
        if (target == null && groupTarget == null)
        {
            DestroyImmediate(this);
            return;
        }
        
    }


    void InitTutorial()
    {
        var tutorialPref = Resources.Load<GameObject>("Prefabs/" + tutorialID);
        if (tutorialPref == null)
        {
            Debug.Log(name + " missing tutorial ID : " + tutorialID);
            inited = true;
            return;
        }
        tutorialObj = Instantiate(tutorialPref);
        tutorialObj.transform.parent = GameManager.instance.transform.FindChild("UI Root");
        tutorialObj.transform.localScale = Vector3.one * tutorialScale;

        // Pulses the label between full and half alpha every 0.25 s.
        twLabel = tutorialObj.GetComponentInChildren<UILabel>().gameObject.AddComponent<TweenAlpha>();
        twLabel.from = 1f;
        twLabel.to = 0.5f;
        twLabel.duration = 0.25f;
        twLabel.style = UITweener.Style.PingPong;

        if (groupTarget != null)
        {
            targetPos = groupTarget.position;
            var erasableObjects = groupTarget.GetComponentsInChildren<ErasableObject>();
            foreach (var erasableObject in erasableObjects)
            {
                erasableObject.OnErase += () =>
                {
                    DisappearTut();
                };
            }
        }
        else
            targetPos = target.position;
        // A tap only acts while the game is paused: it resumes time and dismisses the hint.
        tutorialObj.GetComponent<UIEventListener>().onClick = delegate (GameObject o)
        {
            if (Time.timeScale == 0f)
            {
                Time.timeScale = 1f;
                unpaused = true;
                DisappearTut();
            }
        };
        UpdateTextPosition();
        inited = true;
    }

    // Update is called once per frame
    void Update () {
        if (tutorialObj != null)
        {
            UIPanel alphaPanel = tutorialObj.GetComponent<UIPanel>();
            // The hint is visible only while startTimeText is below half alpha, and pausing
            // happens only while it is visible.
            alphaPanel.alpha = GameManager.instance.startTimeText.alpha < 0.5f ? 1 : 0;
            if (!unpaused && alphaPanel.alpha == 1)
            {
                Time.timeScale = 0f;
            }

            UpdateTextPosition();            
        }
        else if (!disappeared)
        {
            if (target != null || groupTarget != null)
            {
                var shownTarget = target != null ? target : groupTarget;
                // Screen-space test: on a 1920-pixel-wide screen the hint starts once the target
                // is left of x 1280.
                if (Camera.main.WorldToScreenPoint(shownTarget.position).x < Screen.width / 3f * 2)
                {
                    InitTutorial();
                }
            }
        }

        // With a single target, its destruction dismisses the hint; a group target relies on erase
        // events instead.
        if (groupTarget == null)
            if (!disappeared)
                if (target == null)
                    DisappearTut();
    }

    private void FixedUpdate()
    {
    }

    void UpdateTextPosition()
    {
        if (Camera.main == null)
            return;
        if (tutorialObj == null)
            return;

        Vector3 posSign = GameManager.GetNGUIPosFromWorldPos(targetPos + tutorialOffset);
        tutorialObj.transform.position = posSign;
    }

    void DisappearTut()
    {
        if (disappeared)
            return;

        disappeared = true;

        if (!unpaused)
        {
            unpaused = true;
            Time.timeScale = 1f;
        }
        // No hint was shown: its target went first or its prefab is missing.
        if (tutorialObj == null)
            return;
        // Removes the pulsing tween so the fade below starts from the label's current alpha.
        DestroyImmediate(twLabel);
        TweenAlpha tween_a = NGUITools.AddMissingComponent<TweenAlpha>(tutorialObj.GetComponentInChildren<UILabel>().gameObject);
        tween_a.from = tutorialObj.GetComponentInChildren<UILabel>().alpha;
        tween_a.to = 0f;
        tween_a.duration = 0.5f;
        tween_a.PlayForward();
        // The board is destroyed when this second fade finishes.
        TweenAlpha tween_a2 = tutorialObj.AddComponent<TweenAlpha>();
        tween_a2.from = 1f;
        tween_a2.to = 0f;
        tween_a2.duration = 0.5f;
        EventDelegate.Add(tween_a2.onFinished, delegate () {
            Destroy(tutorialObj);
        });
    }
}
