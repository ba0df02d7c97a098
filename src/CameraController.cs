using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the main camera; dead zombies join diedObjects.
/// </summary>
public class CameraController : MonoBehaviour {

    public List<GameObject> diedObjects = new List<GameObject>();
}
