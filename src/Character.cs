using UnityEngine;

/// <summary>
/// The player's character; the level pieces look for it on the bodies that touch them.
/// </summary>
public class Character : MonoBehaviour {
}
