/*
 * Joins this object to a chain of rope tiles and to the bodies that hang from it. Start ties this
 * object to connectRigid2D with a DistanceJoint2D of fixed length. UpdateConnectItems gives each
 * hanging MocXichPref soiDayContainer as its only entry. GetRemainLength walks the tile chain from
 * startStack and refills remainRopeTiles. SetRemainLength trims and re-spaces that list, so
 * GetRemainLength must run first. GetLucKeo sums the weight of the hanging bodies.
 */
using System.Collections.Generic;
using UnityEngine;


public class DauRongRoc : MonoBehaviour
{

    public Rigidbody2D connectRigid2D;
    public Rigidbody2D[] connectedItems;

    public Transform startStack;
    public Transform soiDayContainer;


    public MocXichPref mocXich;

    // Use this for initialization
    void Start()
    {
        if (connectRigid2D != null)
        {
            DistanceJoint2D joint = gameObject.AddMissingComponent<DistanceJoint2D>();
            joint.connectedBody = connectRigid2D;
            // With autoConfigureDistance off, the 0.005 length set below is kept rather than
            // replaced by the distance measured at start.
            joint.autoConfigureDistance = false;
            joint.distance = 0.005f;
        }
    }

    public void UpdateConnectItems()
    {
        foreach(Rigidbody2D connectItem in connectedItems)
        {
            if (connectItem != null)
            {
                // The shared mocXich field is reassigned for every non-null item, so it ends up
                // holding the lookup made for the last one.
                mocXich = connectItem.GetComponent<MocXichPref>();
                if (mocXich != null)
                {
                    mocXich.dayNoiArray = new Transform[1];
                    mocXich.isBrokeArray = new bool[1];
                    mocXich.dayNoiArray[0] = soiDayContainer;
                    mocXich.UpdateDayNoiByIndex(0);
                    // If MocXichPref.Start runs after this, it skips UpdateDayNoiArray, so this
                    // single entry is kept.
                    mocXich.dungChoRongRoc = true;
                }

            }
        }
    }
	public List<RopeTile> remainRopeTiles = new List<RopeTile>();
    public float GetRemainLength()
    {
        float result = 0f;
        remainRopeTiles = new List<RopeTile>();

        if (startStack.GetComponent<DistanceJoint2D>().connectedBody == null)
        {
            return result;
        }
        RopeTile nextRopeTile = startStack.GetComponent<DistanceJoint2D>().connectedBody.GetComponent<RopeTile>();

        int count = 0;

        remainRopeTiles.Add(nextRopeTile);
        // Each step adds the current tile's joint distance and then moves on, so the tile whose
        // toObject is null adds nothing. For example, three linked tiles with joints of 0.3 give
        // 0.6, and the list holds all three.
        while (nextRopeTile.toObject != null)
        {
            result += nextRopeTile.GetComponent<DistanceJoint2D>().distance;
            // A tile whose toObject equals its fromObject ends the walk. The counter stops it
            // after about 100 steps if the chain loops back on itself.
            if (nextRopeTile.toObject != nextRopeTile.fromObject)
            {
                nextRopeTile = nextRopeTile.toObject.GetComponent<RopeTile>();
                remainRopeTiles.Add(nextRopeTile);
            }
            else
            {
                break;
            }
            count++;
            if (count > 100)
            {
                break;
            }

        }
		return result;
    }
	private void CleanRemainTiles(){
		int count = 0;
		// Unity compares destroyed tiles equal to null, so this drops them; i only moves forward
		// past an entry that is kept.
		for (int i = 0; i < remainRopeTiles.Count; ) {
			count++;
			if (count > 100) {
				break;
			}
			if (remainRopeTiles [i] == null) {
				remainRopeTiles.RemoveAt (i);
			} else {
				i++;
			}
		}
	}

    public void SetRemainLength(float remain)
    {
		CleanRemainTiles ();
        if (remain < 0 || remainRopeTiles.Count == 0)
        {
            return;
        }
        // Example: remain 1.0 gives 3, so with 5 listed tiles the last two are destroyed and each
        // remaining joint gets 1.0 / 3. A remain below 0.3 gives 0, which destroys every listed
        // tile.
        int suggestRemainCount = Mathf.FloorToInt(remain / 0.3f);
        // Tiles beyond the suggested count are removed; a longer rope keeps the tiles it has.
        while (suggestRemainCount < remainRopeTiles.Count)
        {
            int removingIndex = remainRopeTiles.Count - 1;
			RopeTile tile = remainRopeTiles [removingIndex];
            remainRopeTiles.RemoveAt(removingIndex);
			if (tile != null) {
				Destroy (tile.gameObject);
			}
        }

        if (suggestRemainCount <= 0)
        {
            return;
        }
        // Count is at least 1 here, because an empty list returned early and trimming stops at a
        // positive suggestRemainCount.
        float tileDistance = remain / remainRopeTiles.Count;

        foreach (RopeTile ropeTile in remainRopeTiles)
        {
            if (ropeTile.GetComponent<DistanceJoint2D>() != null)
            {
                ropeTile.GetComponent<DistanceJoint2D>().distance = tileDistance;
            }

        }
    }
    public float GetLucKeo()
    {
        float result = 0f;
        foreach (Rigidbody2D connectedItem in connectedItems)
        {
            if (connectedItem != null)
            {
                result += connectedItem.mass * connectedItem.gravityScale;
                if (connectedItem.GetComponent<MocXichPref>() != null && connectedItem.GetComponent<MocXichPref>().connectedChar != null)
                {
                    result += connectedItem.GetComponent<MocXichPref>().connectedChar.GetComponent<Rigidbody2D>().mass;
                }
            }

        }
        return result;
    }
	// Update is called once per frame
	void Update () {
		
	}
}
