using UnityEngine;

/// <summary>
/// Horizontal bar: one child holding size tiles one unit wide, from the object's origin to the
/// right. A fixed bar stays in place.
/// </summary>
public class ThanhNgang : GameObjectBase {

    public int size;
    public bool fixPosition;

    public override void Create()
    {
        base.Create();
        tilePref = Resources.Load("ObjectTiles/ThanhNgangTile") as GameObject;

        GameObject bar = new GameObject("ThanhNgang");
        bar.transform.parent = transform;
        bar.transform.localPosition = Vector3.zero;
        bar.transform.localScale = Vector3.one;
        bar.AddComponent<Rigidbody2D>().isKinematic = fixPosition;
        for (int i = 0; i < size; i++)
        {
            GameObject tile = Instantiate(tilePref);
            tile.transform.parent = bar.transform;
            BoxCollider2D col = tile.GetComponent<BoxCollider2D>();
            tile.transform.localPosition = new Vector3(col.size.x / 2, -col.size.y / 2) + Vector3.right * col.size.x * i;
            if (material == MaterialType.ERASABLE)
                tile.AddComponent<ErasableObject>();
        }
    }
}
