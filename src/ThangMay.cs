/*
 * Sets up a moving platform: a fixed, non-erasable ThanhNgang row, a trigger collider over it, and
 * a ThangMayObject that holds the motion settings. Awake trims duplicate components, and
 * UpdateVisual picks the end and middle sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThangMay : GameObjectBase {

	public int size;
	public float speed;
	public int direction;
	public float distance;
	public float delayTime;

	public override void Create ()
	{
		base.Create ();
		ThanhNgang thanhNgang = this.GetComponent<ThanhNgang>() == null ? this.gameObject.AddComponent<ThanhNgang> ():this.GetComponent<ThanhNgang>();
		thanhNgang.size = size;
		thanhNgang.material = MaterialType.NONE_ERASE;
		thanhNgang.fixPosition = true;
		thanhNgang.Create ();

		BoxCollider2D col = GetComponent<BoxCollider2D>() == null ? this.gameObject.AddComponent<BoxCollider2D>():this.GetComponent<BoxCollider2D>();
		// For size 4, the trigger is 3.7 wide and 0.6 tall, centred at x 2 and raised 0.2.
		float xSize = (size - 0.3f);
		col.size = new Vector2 (xSize, 0.6f);
		col.offset = new Vector2 (size / 2.0f, 0.2f);
		col.isTrigger = true;

		ThangMayObject thangmay = GetComponent<ThangMayObject> () == null ? this.gameObject.AddComponent<ThangMayObject> () : GetComponent<ThangMayObject> ();

		thangmay.speed = speed;
		thangmay.distance = distance;
		thangmay.direction = direction;
		thangmay.delayTime = delayTime;
	}

	void Awake()
	{
		ThangMayObject[] thangmays = GetComponents<ThangMayObject> ();
		ThanhNgang[] ngangs = GetComponents<ThanhNgang>();
		BoxCollider2D[] cols = GetComponents<BoxCollider2D> ();

		// Only the first component of each type and the first child are kept.
		for(int i = 1; i < thangmays.Length; i++)
		{
			Destroy(thangmays[i]);
		}
		for (int i = 1; i < cols.Length; i++) {
			Destroy(cols[i]);
		}
		for (int i = 1; i < ngangs.Length; i++) {
			Destroy(ngangs[i]);
		}

		//destroy children caused by ThanhNgang
		for(int i = 1; i < transform.childCount; i++)
			Destroy(transform.GetChild(i).gameObject);
	}

	protected override void UpdateVisual ()
	{
		base.UpdateVisual ();
		string platformPreFix = "Platform_ThangMay";
		string left = "L";
		string main = "Main";
		string right = "R";
		
		SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer> ();

		for(int i = 0; i < renderers.Length; i++)
		{
			// The first renderer gets L, the last gets R, and the others get Main. Four renderers
			// give L, Main, Main, R; a single renderer gets L.
			string postFix = i == 0 ? left : i == renderers.Length - 1 ? right : main;
			SpriteRenderer sprRenderer = renderers[i].GetComponent<SpriteRenderer> ();
			sprRenderer.sprite = GameManager.GetSprite(string.Format("{0}_{1}", platformPreFix,postFix));
		}

		//keep only one joint per connected body and anchor
		HingeJoint2D[] joints = GetComponentsInChildren<HingeJoint2D>();
		List<HingeJoint2D> jntList = new List<HingeJoint2D> ();
		foreach (HingeJoint2D jnt in joints) {
			if(jntList.Exists(x=>x.connectedBody == jnt.connectedBody && x.anchor == jnt.anchor))
			{
				Destroy(jnt);
			}
			else
			{
				jntList.Add(jnt);
			}
		}
	}
}
