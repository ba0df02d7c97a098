using UnityEngine;

/// <summary>
/// One tile of a rope; toObject is the body it hangs from.
/// </summary>
public class RopeTile : MonoBehaviour {

    public GameObject toObject;
    public GameObject fromObject;
}
