/*
 * Builds a single spring platform from a prefab at the local origin, passes jumpForce to its
 * SpringObject, and picks each renderer's sprite by name.
 */
using UnityEngine;

public class LoXo : GameObjectBase {

	public float jumpForce = 1000f;
	public override void Create(){
        base.Create();
        tilePref = Resources.Load("ObjectTiles/LoXo") as GameObject;

		GameObject platform = Instantiate(tilePref);
		platform.transform.parent = transform;
		platform.transform.localScale = Vector3.one;
		platform.transform.localPosition = Vector3.zero;
		SpringObject spring = platform.GetComponentInChildren<SpringObject>();
		spring.force = jumpForce;
	}

	protected override void UpdateVisual(){
		base.UpdateVisual ();
		SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer> ();
		foreach (SpriteRenderer sr in srs) {
			if (sr.name == "Top") {
				sr.sprite = GameManager.GetSprite("LoXo_R");
			} else if (sr.name == "Center") {
				sr.sprite = GameManager.GetSprite("LoXo_Main");
			} else {
				sr.sprite = GameManager.GetSprite("LoXo_L");
			}
		}
	}
}
