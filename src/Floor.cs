/*
 * Builds a width by height grid of floor tiles from a prefab and gives each one its sprite. Create
 * names each tile "i" + "x" + "j" and lays the tiles out rightward and downward from the parent's
 * origin. CreateVisual reads those names back, so every child must keep that form.
 */
using UnityEngine;

public class Floor : GameObjectBase {

	public int width;
	public int height;

	public override void Create(){
        base.Create();
        tilePref = Resources.Load("ObjectTiles/Floor") as GameObject;

		for(int i = 0; i < width; i++){
			for(int j = 0; j < height; j++){
				GameObject floorTile = Instantiate(tilePref);
				floorTile.transform.parent = transform;
				BoxCollider2D boxCollider = floorTile.GetComponent<BoxCollider2D>();
				// Example: with a collider of size 1 by 1, tile i=2, j=1 sits at (0.5, -0.5) + (2,
				// -1) = (2.5, -1.5).
				floorTile.transform.localPosition = new Vector3(boxCollider.size.x / 2, -boxCollider.size.y / 2, 0) + new Vector3(boxCollider.size.x * i, -boxCollider.size.y * j, 0);
				floorTile.name = string.Empty + i + "x" + j;
			}
		}
	}

	protected override void UpdateVisual(){
		CreateVisual ();
	}

	public void CreateVisual(){
		Sprite topSprite = LoadSprite ("BG_sannha01");
		Sprite botSprite = LoadSprite ("BG_sannha02");
		for(int i = 0; i < transform.childCount; i++){
			Transform floorTileChild = transform.GetChild (i);
			//find character X and Y
			//name = X x Y
			string[] infos = floorTileChild.name.Split('x');
			int x = int.Parse(infos[0]);
			int y = int.Parse(infos[1]);
			// A tile is on top when no tile exists in the row above it, as with "2x0", which looks
			// for "2x-1".
			bool isTop = transform.FindChild (string.Empty + x + "x" + (y - 1)) == null;
			SpriteRenderer spriteRenderer = floorTileChild.GetComponent<SpriteRenderer>();
			spriteRenderer.sprite = isTop ? topSprite : botSprite;
            spriteRenderer.sortingOrder = 3;
		}
	}
}
