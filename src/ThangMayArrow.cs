/*
 * Builds a vertical column of fading arrow sprites above this object and hides the ones a position
 * has passed. Awake loads the arrow prefab, so Init must run after it; Init places one arrow every
 * height units, starts each transparent and delays its TweenAlpha by 0.25 s per index so the
 * arrows light up in sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThangMayArrow : MonoBehaviour {
    public GameObject tileArrow;
    int size;
    public float height = 0.6f;
    List<SpriteRenderer> spriteLists = new List<SpriteRenderer>();
    List<TweenAlpha> tweenLists = new List<TweenAlpha>();

    private void Awake()
    {
        tileArrow = Resources.Load("ObjectTiles/Arrow") as GameObject;
    }

    // Use this for initialization
    void Start () {
		
	}

    public void Init(float distance)
    {
        // Truncates, so distance 2.0 with height 0.6 gives 3 arrows at 0, 0.6 and 1.2.
        size = (int)(distance / height);

        for (int i = 0; i < size; i++)
        {
            var arrow = GameObject.Instantiate(tileArrow);
            arrow.transform.parent = transform;
            arrow.transform.localPosition = new Vector3(0f, i * height, 0f);
            var arrowSprite = arrow.GetComponent<SpriteRenderer>();
            arrowSprite.color = new Color(1f, 1f, 1f, 0f);
            spriteLists.Add(arrowSprite);
            var arrowTween = arrow.GetComponent<TweenAlpha>();
            arrowTween.delay = i * 0.25f;
            arrowTween.PlayForward();
            tweenLists.Add(arrowTween);
        }
    }

    void ResetColors()
    {
        for (int i = 0; i < spriteLists.Count; i++)
        {
            spriteLists[i].color = new Color(1f, 1f, 1f, 0.1f);
        }
    }

    void ResetTweens()
    {
        foreach (var item in tweenLists)
        {
            item.ResetToBeginning();
            item.enabled = false;
        }
    }

    public void DeleteArrow(Vector3 pos)
    {
        for (int i = 0; i <  spriteLists.Count; i++)
        {
            // Hides every arrow whose world y is at or below pos.y, leaving the ones above
            // visible.
            if (spriteLists[i].gameObject.transform.position.y <= pos.y)
                spriteLists[i].enabled = false;
        }
    }

}
