/*
 * Tracks which rope containers hold this body and when all of them have been cut. dayNoiArray
 * lists the containers, and isBrokeArray holds a flag for each one. UpdateDayNoiByIndex hooks the
 * erase and destroy callbacks of whatever sits under an entry so that they set that entry's flag.
 * Once every flag is set, the collider becomes a trigger. Start fills the arrays from the joints
 * unless dungChoRongRoc is set, and it keeps a non-dynamic body kinematic until MocXichAnchor is
 * erased.
 */
using UnityEngine;


public class MocXichPref : MonoBehaviour
{
    public bool isDynamic = true;
    public Character connectedChar; //a connected char

    public Transform[] dayNoiArray;
    public bool[] isBrokeArray;

    public bool dungChoRongRoc;

    public ErasableObject MocXichAnchor;

    // Use this for initialization
    void Start()
    {
        // Joints with no connected body are removed first, because UpdateDayNoiArray reads
        // connectedBody from every joint that remains.
        Joint2D[] joints = GetComponents<Joint2D>();
        for(int i = 0; i < joints.Length; i++)
        {
            if (joints[i].connectedBody == null)
            {
                DestroyImmediate(joints[i]);
            }
        }


        if(GetComponent<ErasableObject>() != null)
        {
            GetComponent<ErasableObject>().enabled = false;
        }

       
        if (!dungChoRongRoc)
        {
            UpdateDayNoiArray();
        }

        if (!isDynamic)
        {
            GetComponent<Rigidbody2D>().isKinematic = true;
            if(MocXichAnchor != null)
            {
                // The handler is assigned with =, so it replaces any OnErase the anchor already
                // had.
                MocXichAnchor.OnErase = () =>
                {
                    if (GetComponent<Rigidbody2D>().isKinematic)
                    {
                        GetComponent<Rigidbody2D>().isKinematic = false;
                    }
                };
            }
        }
    }



    public void UpdateDayNoiArray()
    {
        Joint2D[] joints = GetComponents<Joint2D>();
        // Both arrays match the joint count. A joint whose body has no RopeTile leaves its entry
        // null and its flag false, which keeps GetIsBroken false.
        dayNoiArray = new Transform[joints.Length];
        isBrokeArray = new bool[joints.Length];
        for (int i = 0; i < joints.Length; i++)
        {
            if(joints[i].connectedBody.GetComponent<RopeTile>() != null)
            {
                dayNoiArray[i] = joints[i].connectedBody.transform.parent;
                UpdateDayNoiByIndex(i);
            }
        }


    }

    public void UpdateErasableChildren(int index = 0)
    {
        // This checks index against dayNoiArray only; isBrokeArray must be at least as long.
        // Unlike UpdateDayNoiByIndex, it does not reset the flag, and calling it again stacks a
        // second handler.
        if (index >= dayNoiArray.Length || dayNoiArray[index] == null)
        {
            return;
        }

        ErasableObject[] erasableObjectDays  = dayNoiArray[index].GetComponentsInChildren<ErasableObject>();
        foreach(ErasableObject eraseableOb in erasableObjectDays)
        {
            if(eraseableOb.OnErase == null)
            {
                eraseableOb.OnErase = () => { };
            }
            eraseableOb.OnErase += () =>
            {
                isBrokeArray[index] = true;
                if (GetIsBroken() && GetComponent<Collider2D>() != null)
                {
                    GetComponent<Collider2D>().isTrigger = true;
                }
            };
        }

    }

    public void UpdateDayNoiByIndex(int index){
        if(dayNoiArray[index] == null)
        {
            return;
        }

        // The flag is reset before hooking. Each handler captures index, so it sets only its own
        // entry's flag.
        isBrokeArray[index] = false;

        //update gia\ tri.` bool cho
        ErasableObject[] erasableObjectDays = (dayNoiArray[index]).GetComponentsInChildren<ErasableObject>();
        foreach (ErasableObject eraseableOb in erasableObjectDays)
        {
            if (eraseableOb.OnErase == null)
            {
                eraseableOb.OnErase = () => { };
            }
            eraseableOb.OnErase += () =>
            {
                isBrokeArray[index] = true;
                if (GetIsBroken() && GetComponent<Collider2D>() != null)
                {
                    GetComponent<Collider2D>().isTrigger = true;
                }
            };
        }

        if (dayNoiArray[index].GetComponent<SoiDay>() != null)
        {
            GameObject connectObject1 = dayNoiArray[index].GetComponent<SoiDay>().connectObject1;
            if (connectObject1.transform.parent != null)
            {
                ErasableObject connectErasableObject = connectObject1.transform.parent.GetComponentInChildren<ErasableObject>();
                if (connectErasableObject != null)
                {
                    if (connectErasableObject.OnErase == null)
                    {
                        connectErasableObject.OnErase = () => { };
                    }

                    connectErasableObject.OnErase += () =>
                    {
                        isBrokeArray[index] = true;
                        if (GetIsBroken() && GetComponent<Collider2D>() != null)
                        {
                            GetComponent<Collider2D>().isTrigger = true;
                        }
                    };
                }
                else
                {
                    if (connectObject1.transform.parent.GetComponentInChildren<BongBayPref>() != null)
                    {
                        // OnDestroyAction is assigned with =, which replaces any earlier action on
                        // that object.
                        connectObject1.transform.parent.GetComponentInChildren<BongBayPref>().OnDestroyAction = () =>
                        {
                            isBrokeArray[index] = true;
                            if (GetIsBroken() && GetComponent<Collider2D>() != null)
                            {
                                GetComponent<Collider2D>().isTrigger = true;
                            }
                        };
                    }
                }
            }
        }
    }

    public bool GetIsBroken()
    {
        // Returns false at the first entry that is not broken. For example, [true, false] gives
        // false, and an empty array gives true.
        foreach (bool isBroken in isBrokeArray)
        {
            if (!isBroken)
            {
                return isBroken;
            }
        }
        return true;
    }



    // Update is called once per frame
    void Update()
    {

    }
}
