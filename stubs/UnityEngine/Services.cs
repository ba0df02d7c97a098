// Stand-in for the Unity engine's small services: Time, Debug, Gizmos (draws nothing), LayerMask
// and Social, a sign-in service that answers not signed in.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static float unscaledDeltaTime { get { return 0.02f; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public struct LayerMask
    {
        // "Default" and the project's own layer "MocXich".
        public static int NameToLayer(string layerName)
        {
            return layerName == "Default" ? 0 : layerName == "MocXich" ? 8 : -1;
        }
    }

    public class LocalUser
    {
        public bool authenticated { get { return false; } }
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback(false);
        }
    }
}
