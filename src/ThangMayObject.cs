using UnityEngine;

/// <summary>
/// Elevator motion. When a Character enters the trigger, the platform waits delayTime seconds,
/// then moves distance along direction (1 up, -1 down) at speed units a second, and stops there.
/// Going up, a column of arrows shows the way and hides as the platform passes.
/// </summary>
public class ThangMayObject : MonoBehaviour {

    public float speed;
    public float distance;
    public int direction;
    public float delayTime;

    ThangMayArrow arrow;
    bool triggered;
    float waited;
    float moved;

    void Start()
    {
        if (direction != 1)
            return;
        // Outside the platform, so the arrows stay put while it rides.
        GameObject arrowColumn = new GameObject("ThangMayArrow");
        arrowColumn.transform.position = transform.position + Vector3.right * GetComponent<ThanhNgang>().size / 2f;
        arrow = arrowColumn.AddComponent<ThangMayArrow>();
        arrow.Init(distance);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Character>() != null)
            triggered = true;
    }

    void FixedUpdate()
    {
        if (!triggered || moved >= distance)
            return;
        waited += Time.fixedDeltaTime;
        if (waited < delayTime)
            return;
        float step = Mathf.Min(speed * Time.fixedDeltaTime, distance - moved);
        moved += step;
        transform.position += Vector3.up * direction * step;
        if (arrow != null)
            arrow.DeleteArrow(transform.position);
    }
}
