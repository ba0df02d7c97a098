/*
 * Drives a spring made of separate top, center and bottom pieces and bounces bodies that land on
 * it. Start records the center's rest position and height scale and the rest gap between top and
 * bottom, then spawns a ChanLoXo object under the top's parent. Each physics step FixedUpdate
 * clamps the top between 0 and 1.5 above the bottom, stretches the center to the current gap and,
 * once the gap is under 1, launches the body held in rigid2d. The collision callbacks choose that
 * body, and CheatForce presses the top down when a Character stands over it.
 */
using UnityEngine;

public class SpringObject : MonoBehaviour {
    public GameObject top;
    public GameObject centerObj;
    public GameObject bottomObj;
    public Rigidbody2D bottom;
    public SpringJoint2D springJoint;
    /// <summary>
    /// Body currently resting on the top; set on contact from above and cleared when that body
    /// leaves.
    /// </summary>
    Rigidbody2D rigid2d;
    
    public float force = 1000f;
    Vector3 centerLocalPosition;
    float centerLocalScaleY;
    float distanceTopBottom;
    GameObject ChanLoXo;
    // Use this for initialization
    void Start () {
        if (centerObj == null)
            return;
        centerLocalPosition = new Vector3(centerObj.transform.localPosition.x, centerObj.transform.localPosition.y, centerObj.transform.localPosition.z);
        centerLocalScaleY = centerObj.transform.localScale.y;
        distanceTopBottom = top.transform.localPosition.y - bottomObj.transform.localPosition.y;
        
      
        var chanLoXoPref = Resources.Load<GameObject>("ObjectTiles/ChanLoXo");
        ChanLoXo = Instantiate(chanLoXoPref);
        ChanLoXo.transform.parent = top.transform.parent;
        ChanLoXo.transform.localPosition = Vector3.zero;
        ChanLoXo.transform.localScale = new Vector3(1f, top.transform.localPosition.y, 1f);


        var centerCollider = centerObj.GetComponent<BoxCollider2D>();
        if (centerCollider != null)
        {
            centerCollider.size = new Vector2(0.6f, 0.6f);
            centerCollider.offset = new Vector2(centerCollider.offset.x, -0.1f);

        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    private void FixedUpdate()
    {
        // A top that falls below the bottom snaps back to 0.3 above it.
        if (top.transform.localPosition.y - bottomObj.transform.localPosition.y < 0)
        {
            top.transform.localPosition = bottomObj.transform.localPosition + new Vector3(0f, 0.3f, 0f);
        }

        if (top.transform.localPosition.y - bottomObj.transform.localPosition.y > 1.5f)
        {
            top.transform.localPosition = bottomObj.transform.localPosition + new Vector3(0f, 1.5f, 0f);
        }

        if (centerObj == null)
            return;

        float currentDist = top.transform.localPosition.y - bottomObj.transform.localPosition.y;
        // Scales the center in proportion to the gap: rest gap 1.2, rest scale 1 and current gap
        // 0.6 give ratio 0.5 and diff 0.25, so the center drops 0.25 below its rest position.
        float ratio = currentDist * centerLocalScaleY / distanceTopBottom;
        float diff = (centerLocalScaleY - ratio) / 2f;
        centerObj.transform.localScale = new Vector3(centerObj.transform.localScale.x, ratio, centerObj.transform.localScale.z);
        centerObj.transform.localPosition = new Vector3(centerLocalPosition.x, centerLocalPosition.y - diff, centerLocalPosition.z);
        if (ChanLoXo != null)
            ChanLoXo.transform.localScale = new Vector3(1f, top.transform.localPosition.y, 1f);

        if (top.transform.localPosition.y - bottomObj.transform.localPosition.y < 1f)
        {
            // Only a body lighter than 10 that is not the bottom gets launched.
            if (rigid2d != null && rigid2d != bottom 
                && rigid2d.mass < 10f)
            {
                // A body already rising faster than 1 is left alone; otherwise it gets the force,
                // at least 4 upward speed and the sound.
                if (rigid2d.velocity.y <= 1f)
                {
                    rigid2d.AddForce(Vector3.up * force, ForceMode2D.Force);
                    if (rigid2d.velocity.y < 4f)
                        rigid2d.velocity = new Vector2(rigid2d.velocity.x, 4f);

                    NGUITools.PlaySound(GameManager.instance.springAudio);
                }
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider != bottom)
        {
            // Only a contact above the top's world height makes the body the one to launch.
            if (collision.contacts[0].point.y > top.transform.position.y)
                rigid2d = collision.collider.GetComponent<Rigidbody2D>();
        }
        CheatForce();
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.GetComponent<Rigidbody2D>() == rigid2d)
        {
            rigid2d = null;
        }

    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // While nothing is tracked, a lasting contact with anything except the spring's own center
        // or bottom (matched by name) is handled like a new one.
        if (!collision.gameObject.name.Contains(centerObj.name) && !collision.gameObject.name.Contains(bottomObj.name))
        {
            if (rigid2d != null)
                return;
            OnCollisionEnter2D(collision);
        }
    }

    void CheatForce()
    {
        if (rigid2d==null || rigid2d.GetComponent<Character>() == null)
            return;

        float dx = Mathf.Abs(rigid2d.position.x - top.transform.position.x);
        float dy = rigid2d.position.y - top.transform.position.y;
        if (dx < 0.5f && dy > 0.1f)
        {
            // Moves the top one unit down when a Character is within 0.5 horizontally and more
            // than 0.1 above it.
            top.transform.position = top.transform.position + Vector3.down;
        }
    }
}
