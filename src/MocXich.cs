/*
 * Builds one MocXichPref from a prefab, sets its rigidbody mass to weight, and makes it erasable
 * when material is ERASABLE. UpdateVisual then sets the child's sprite, material, sorting order,
 * layer and collider shape.
 */
using UnityEngine;

public class MocXich : GameObjectBase {

    public float weight;


	public override void Create(){
        base.Create();
        tilePref = Resources.Load("ObjectTiles/MocXichPref") as GameObject;

		GameObject mocXich = Instantiate(tilePref);
		mocXich.transform.parent = transform;
		mocXich.transform.localPosition = Vector3.zero;
		mocXich.transform.localScale = Vector3.one;
        mocXich.GetComponent<Rigidbody2D>().mass = weight;
        if (material == MaterialType.ERASABLE)
        {
            mocXich.AddComponent<ErasableObject>();
        }
	}
    protected override void UpdateVisual()
    {
        base.UpdateVisual();
        // GetComponentInChildren also searches this object, so these three settings go to the
        // first renderer found, which may not belong to the child.
        transform.GetComponentInChildren<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/mocxich");
        transform.GetComponentInChildren<SpriteRenderer>().material = GameManager.instance.spriteModeMat;
        transform.GetComponentInChildren<SpriteRenderer>().sortingOrder = 1;
        // Unity adds "(Clone)" to the name of an instantiated object, so this lookup only finds
        // the child while it keeps the name Create gave it.
        Transform mocXichChild = transform.FindChild("MocXichPref(Clone)");
        if (mocXichChild != null)
        {
            mocXichChild.gameObject.layer = LayerMask.NameToLayer("MocXich");
            CircleCollider2D circle = mocXichChild.GetComponent<CircleCollider2D>();
            if (circle != null)
            {
                 circle.offset = new Vector2(0, -0.16f);
                 circle.radius = 0.25f;
                 circle.isTrigger = false;
            }
            if (mocXichChild.childCount > 0)
            {
                // The first grandchild is moved to the same -0.16 offset as the collider centre,
                // so the two stay lined up.
                mocXichChild.GetChild(0).localPosition = new Vector3(0, -0.16f, 0);
            }
            mocXichChild.GetComponentInChildren<SpriteRenderer>().sprite = GameManager.GetSprite("mocxich");
        }
    }
}
