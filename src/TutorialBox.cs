/*
 * Shows a localized NGUI hint board chosen by tutorialID and keeps it over a world target. Each
 * frame UpdateShowContent creates the board once the ID's condition holds, and UpdateTextPosition
 * maps the target's position plus the offset chosen with the board into NGUI space. Erasing any
 * ErasableObject under erasableObjGroup, or losing the target, calls DisappearBox, which fades the
 * board out and sets tutDestroyed so no board is created again.
 */
using UnityEngine;

public class TutorialBox : MonoBehaviour {

    public Transform target;
    Vector3 offset;
    public Transform erasableObjGroup;

    public GameObject tutorialPref;
    GameObject tutorialObj;
    public string tutorialID;
    /// <summary>
    /// Seconds the "2-1" hint waits after the first star is collected.
    /// </summary>
    float delay = 4f;
    /// <summary>
    /// Latched by DisappearBox and never cleared, so it stops UpdateShowContent for good.
    /// </summary>
    bool tutDestroyed;
    // Use this for initialization
    void Start()
    {
        this.gameObject.SetActive(false);
        
        var erasableObjects = erasableObjGroup.GetComponentsInChildren<ErasableObject>();
        foreach (var erasableObject in erasableObjects)
        {
            if (erasableObject.OnErase == null)
            {
                erasableObject.OnErase += () => { };
            }
            // Any erase in the group dismisses the hint.
            erasableObject.OnErase += () => {
                DisappearBox();
            };
        }

    }
    // Update is called once per frame
    void Update()
    {
        UpdateShowContent();
        UpdateTextPosition();
    }

    void UpdateTextPosition()
    {
        if (Camera.main == null)
            return;
        if (tutorialObj == null)
            return;
        if (target == null)
        {
            DisappearBox();
            return;
        }

        // Read again every frame, so the board follows a moving target.
        Vector3 posSign = GameManager.GetNGUIPosFromWorldPos(target.transform.position + offset);
        tutorialObj.transform.position = posSign;
    }

    public void DisappearBox()
    {
        tutDestroyed = true;
        if (tutorialObj != null)
        {
            // Reuses a TweenAlpha already on the board or adds one, fades from 1 to 0 in 0.5 s and
            // destroys the board when the fade ends.
            TweenAlpha tween_a = NGUITools.AddMissingComponent<TweenAlpha>(tutorialObj);
            tween_a.from = 1f;
            tween_a.to = 0f;
            tween_a.duration = 0.5f;
            EventDelegate.Add(tween_a.onFinished, delegate () {
                Destroy(tutorialObj);                
            });
            tween_a.PlayForward();
        }
    }

    public GameObject InitTutorial(string text)
    {
        GameObject tutScriptBoard = Instantiate(tutorialPref);
        // Parented under the UI Root child of GameManager, with its scale set back to one after
        // reparenting.
        tutScriptBoard.transform.parent = GameManager.instance.transform.FindChild("UI Root");
        tutScriptBoard.transform.localScale = Vector3.one;
        tutScriptBoard.GetComponentInChildren<UILabel>().text = text;
        return tutScriptBoard;
    }

    public void UpdateShowContent()
    {
        if (string.IsNullOrEmpty(tutorialID))
            return;

        if (tutDestroyed)
            return;

        // Each case builds the board again whenever none exists or it is inactive; an ID without a
        // case shows nothing.
        switch (tutorialID)
        {
            case "1-1.1":
                if (tutorialObj == null || tutorialObj.activeSelf == false)
                {
                    offset = Vector3.up * 1.5f;
                    
                    tutorialObj = InitTutorial(Localization.Get("tutorial_1.1.1"));                    
                    tutorialObj.SetActive(true);
                }
                break;
            case "1-1.2":
                if (tutorialObj == null || tutorialObj.gameObject.activeSelf == false)
                {
                    if (GameManager.instance.character != null)
                    {
                        // Waits until the character reaches x of -1 or more.
                        if (GameManager.instance.character.transform.position.x >= -1)
                        {
                            offset = Vector3.up;
                            
                            tutorialObj = InitTutorial(Localization.Get("tutorial_1.1.2"));
                            
                            tutorialObj.SetActive(true);
                        }
                    }
                }
                break;
            case "1-10":
                if (tutorialObj == null || tutorialObj.activeSelf == false)
                {
                    offset = Vector3.up * 0.25f;
                    tutorialObj = InitTutorial(Localization.Get("tutorial_1.10"));
                    tutorialObj.SetActive(true);                    
                }
                break;
            case "1-11":
                if (tutorialObj == null || tutorialObj.gameObject.activeSelf == false)
                {
                    // Waits for the first collected star.
                    if (GameManager.instance.star >= 1)
                    {
                        offset = new Vector3(-4.5f, -1f, 0f);
                        tutorialObj = InitTutorial(Localization.Get("tutorial_1.11"));
                        tutorialObj.SetActive(true);
                    }
                }
                break;
            case "2-1":
                if (tutorialObj == null || tutorialObj.gameObject.activeSelf == false)
                {
                    // Counts down only while a star is held and no board is shown; once delay
                    // reaches zero this test fails, so this case builds its board at most once.
                    if (GameManager.instance.star >= 1 && delay > 0f)
                    {
                        delay -= Time.deltaTime;
                        if (delay <= 0f)
                        {
                            offset = new Vector3(3.5f, 1f, 0f);
                            tutorialObj = InitTutorial(Localization.Get("tutorial_2.1"));
                           tutorialObj.SetActive(true);
                        }
                    }

                }
                break;
            case "2-2":
                if (tutorialObj == null || tutorialObj.activeSelf == false)
                {
                    offset = Vector3.up;
                    tutorialObj = InitTutorial(Localization.Get("tutorial_2.2"));
                    tutorialObj.SetActive(true);                    
                }
                break;
        }
    }
}
