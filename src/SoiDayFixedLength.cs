/*
 * Builds a rope of tiles linked by distance joints, each set to length / tileCount, and can change
 * that length later. Erase handlers are attached to each tile as it is made.
 */
using UnityEngine;

public class SoiDayFixedLength : GameObjectBase {

	public int tileCount;
	public float length;
	public GameObject connectObject1;
	public GameObject connectObject2;
	GameObject connectingObject;
	Rigidbody2D connectBody;
	public DistanceJoint2D lastJoint;
	float tileLength = 0.3f;

	public System.Action OnEraseRopeTiles;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	protected override void ClearChilds ()
	{
		base.ClearChilds ();
		if (lastJoint != null)
			DestroyImmediate (lastJoint);
	}
	
	public override void Create ()
	{
		base.Create ();
		
		tilePref = Resources.Load("ObjectTiles/FL_RopeTile") as GameObject;
		tileCount = Mathf.FloorToInt (length / tileLength);
		// For example, a length of 1.0 gives 3 tiles joined 0.333 apart.
		float crTileLength = length / tileCount;
		
		connectBody = connectObject1.GetComponent<Rigidbody2D> ();
		connectingObject = connectObject1;
		transform.position = connectObject1.transform.position;
		for (int index = 0; index < tileCount; index++)
		{
			connectBody = InitRopeTile (connectBody, index, crTileLength);
		}

		lastJoint = connectObject2.gameObject.AddComponent<DistanceJoint2D>();
		lastJoint.connectedBody = connectBody;
		lastJoint.autoConfigureDistance = false;
		// A distance of 0.005 pins connectObject2 almost onto the last tile.
		lastJoint.distance = 0.005f;
	}

	public void UpdateLength(float nextLength)
	{
		// If the tile count changes, the rope is rebuilt; otherwise only the joint distances
		// change. Going from 1.0 to 1.1 keeps 3 tiles at 0.367 each, while 1.2 rebuilds with 4
		// tiles. Every child must have a DistanceJoint2D.
		int nextTileCount = Mathf.FloorToInt (nextLength / tileLength);
		length = nextLength;

		if (nextTileCount != tileCount) {
			Create();
		}
		else
		{
			float crTileLength = nextLength / nextTileCount;
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).GetComponent<DistanceJoint2D>().distance = crTileLength;
			}
		}
	}
	
	Rigidbody2D InitRopeTile(Rigidbody2D connectBody, int index, float crTileLength)
	{
		float distance = Vector3.Distance(connectObject2.transform.position, connectObject1.transform.position);
		Vector3 tileDir = (connectObject2.transform.position - connectObject1.transform.position).normalized * distance/tileCount;
		GameObject objTile = GameObject.Instantiate(tilePref);
		objTile.transform.parent = transform;
		objTile.transform.localPosition = tileDir * (index + 1);

		if (connectBody != null) {
			DistanceJoint2D joint = objTile.GetComponent<DistanceJoint2D> ();
			joint.connectedBody = connectBody;
			joint.autoConfigureDistance = false;
			joint.distance = crTileLength;
			objTile.GetComponent<RopeTile> ().toObject = connectBody.gameObject;
		}
		
		// The tile gets the delegate value held at this moment, so handlers added later do not
		// reach existing tiles.
		if (OnEraseRopeTiles != null) {
			objTile.GetComponent<ErasableObject>().OnErase += OnEraseRopeTiles;
		}

		return objTile.GetComponent<Rigidbody2D>();
	}
	
	void OnDrawGizmos()
	{
		if (connectObject2 == null)
			return;
		Gizmos.color = Color.black;
		Gizmos.DrawLine (transform.position, connectObject2.transform.position);
	}
}
