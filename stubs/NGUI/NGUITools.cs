// Stand-in for NGUI's NGUITools: there is no audio device, so PlaySound logs the clip's name.
using UnityEngine;

public static class NGUITools
{
    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        return component != null ? component : go.AddComponent<T>();
    }

    public static void PlaySound(AudioClip clip)
    {
        Debug.Log("PlaySound " + clip.name);
    }
}
