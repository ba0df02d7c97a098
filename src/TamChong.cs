/*
 * Lays size tiles in a row and gives each one the same sprite.
 */
using UnityEngine;

public class TamChong : GameObjectBase {
	public int size;
	public override void Create ()
	{
		base.Create ();

		tilePref = Resources.Load ("ObjectTiles/TamChongTile") as GameObject;
		for (int i = 0; i < size; i++) {
			GameObject newTile = GameObject.Instantiate (tilePref);
			newTile.transform.parent = transform;
			BoxCollider2D col = newTile.GetComponent<BoxCollider2D>();
			// Each tile's top-left corner sits on the row. With width 1, tile centres fall at x =
			// 0.5, 1.5, 2.5.
			newTile.transform.localPosition = new Vector3(col.size.x/2, - col.size.y/2) + Vector3.right * col.size.x * i;
		}
	}

	protected override void UpdateVisual ()
	{
		base.UpdateVisual ();

		SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer> ();

		foreach(SpriteRenderer r in renderers)
		{
			r.sprite = GameManager.GetSprite("TamChong");
		}
	}
}
