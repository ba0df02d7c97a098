/*
 * Base class for level objects. Start calls the virtual UpdateVisual hook, and Create clears all
 * children so that an override can build fresh ones.
 */
using UnityEngine;

public class GameObjectBase : MonoBehaviour {

    public MaterialType material;
    public GameObject tilePref;

	// Use this for initialization
	void Start () {
        UpdateVisual();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public virtual void Create()
    {
        //clear last object
        ClearChilds();
    }

    //clear all last child
    protected virtual void ClearChilds()
    {
        int count = 0;
        while (transform.childCount > 0)
        {
            // Destroying child i moves the later children down one index, so this pass skips some
            // of them; the outer loop repeats until none are left.
            for (int i = 0; i < transform.childCount; i++)
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }
            count++;
            if (count == 100000)
            {
                break;
            }
        }
    }

    protected virtual void UpdateVisual()
    {

    }

	public static Sprite LoadSprite(string spriteName){
        return GameManager.GetSprite(spriteName);
	}
}
