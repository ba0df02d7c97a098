using UnityEngine;

/// <summary>
/// Balloon a rope can hang from; OnDestroyAction runs when it is destroyed.
/// </summary>
public class BongBayPref : MonoBehaviour {

    public System.Action OnDestroyAction;

    void OnDestroy()
    {
        if (OnDestroyAction != null)
            OnDestroyAction();
    }
}
