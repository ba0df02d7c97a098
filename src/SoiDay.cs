/*
 * Builds a rope as a chain of tile prefabs from connectObject1 to connectObject2. Each tile hinges
 * on the previous tile's body, and a hinge added to connectObject2 holds the last tile.
 */
using UnityEngine;

public class SoiDay : GameObjectBase {

	public int tileCount;
	public float length;
	public GameObject connectObject1;
	public GameObject connectObject2;
	GameObject connectingObject;
	Rigidbody2D connectBody;
	public HingeJoint2D lastJoint;
	float tileLength = 0.3f;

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
		
		int i = 0;
		// DestroyImmediate shifts the child indices mid-loop, so a single pass skips children. The
		// pass repeats until none are left, with a cap of 100000 passes.
		while (transform.childCount > 0) {
			for(int c = 0; c < transform.childCount; c++)
				DestroyImmediate(transform.GetChild(c).gameObject);
			
			i++;
			if(i == 100000)
				break;
		}
		
		tilePref = Resources.Load("ObjectTiles/ropeTile") as GameObject;
		// For example, a length of 1.0 gives floor(3.33) = 3 tiles. Below 0.3 there are no tiles,
		// and the end hinge links straight to connectObject1's body.
		tileCount = Mathf.FloorToInt (length / tileLength);
		
		connectBody = connectObject1.GetComponent<Rigidbody2D> ();
		connectingObject = connectObject1;
		transform.position = connectObject1.transform.position;
		for (int index = 0; index < tileCount; index++)
		{
			connectBody = InitRopeTile (connectBody, index);
		}
		
		// This joint sits on connectObject2 rather than on a child, which is why ClearChilds
		// removes it separately.
		lastJoint = connectObject2.gameObject.AddComponent<HingeJoint2D>();
		lastJoint.connectedBody = connectBody;
	}

	Rigidbody2D InitRopeTile(Rigidbody2D connectBody, int index)
	{
		float distance = Vector3.Distance(connectObject2.transform.position, connectObject1.transform.position);
		Vector3 tileDir = (connectObject2.transform.position - connectObject1.transform.position).normalized * distance/tileCount;
		GameObject objTile = GameObject.Instantiate(tilePref);
		objTile.transform.parent = transform;
		objTile.transform.localPosition = tileDir * (index + 1);
		HingeJoint2D joint =  objTile.GetComponent<HingeJoint2D>();
		joint.connectedBody = connectBody;
		joint.anchor = new Vector2(0, tileLength);
		// The first tile has no body to hang from when connectObject1 has no Rigidbody2D.
		if (connectBody != null)
			objTile.GetComponent<RopeTile>().toObject = connectBody.gameObject;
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
