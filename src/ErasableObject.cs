using UnityEngine;

/// <summary>
/// Something the player can erase. Erase removes the object at once, so it already counts as null
/// when OnErase runs.
/// </summary>
public class ErasableObject : MonoBehaviour {

    public System.Action OnErase;

    public void Erase()
    {
        DestroyImmediate(gameObject);
        if (OnErase != null)
            OnErase();
    }
}
