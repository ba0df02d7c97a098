// Stand-in for NGUI's widgets: a label and a panel hold their text and alpha, and a tap on a
// listener is the host's part, which calls onClick.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public float alpha = 1f;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
}
