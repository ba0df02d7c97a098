/*
 * Walks a zombie left or right at a fixed speed, turning around when it stalls or reaches a ledge,
 * and kills it when a fast body hits it from above. OnCollisionStay2D keeps grounedColliders as
 * the colliders touching near its feet, and FixedUpdate probes for a ledge only while that list is
 * not empty. SetDie counts the kill, reports achievement progress, then destroys the zombie or
 * strips its physics and passes it to the camera's diedObjects list. Update destroys it once it is
 * 20 units behind the camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Zombie : MonoBehaviour {

    public int speed;
    

    Rigidbody2D rb;
    public Transform model;
    public int direction = -1;
    public GameObject diePref;
    public List<Collider2D> grounedColliders = new List<Collider2D>();
    bool died;


    /// <summary>
    /// Stall timer: 1 s before the first turn, then 0.5 s between further turns while still stuck.
    /// </summary>
    float thinkTime = 1f;
    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody2D>();
        UpdateRenderers();
        // A zero direction falls back to -1.
        if (direction == 0)
            direction = -1;
        SetDirection(direction);
    }

    void UpdateRenderers()
    {
        SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer renderer in renderers)
        {
            Vector3 lpos = renderer.transform.localPosition;
            // Mirrors each skinned mesh's local z.
            lpos.z = -lpos.z;
            renderer.transform.localPosition = lpos;
        }
    }

    // Update is called once per frame
    void Update () {
        float dist = transform.position.x - Camera.main.transform.position.x;
        if (dist < -20f)
            Destroy(this.gameObject);
    }

    private void FixedUpdate()
    {
        if (died)
            return;

        // Drops entries whose colliders were destroyed; the index advances only when nothing is
        // removed.
        for (int i = 0; i < grounedColliders.Count; )
        {
            if (grounedColliders[i] == null)
                grounedColliders.RemoveAt(i);
            else
                i += 1;
        }
            
        if (Mathf.Abs(rb.velocity.x) <= 0.05f)
        {
            thinkTime -= Time.fixedDeltaTime;
            if (thinkTime <= 0f)
            {
                SetDirection(-direction);
                thinkTime = 0.5f;
            }
        }
        else
        {
            thinkTime = 1f;
        }
        
        // Horizontal speed is set every step, keeping the current vertical speed.
        rb.velocity = new Vector2(direction * speed, rb.velocity.y);

        if (grounedColliders.Count > 0)
        {
            int layerMask = 1 << LayerMask.NameToLayer("Default");
            Vector2 origin = new Vector2(transform.position.x, transform.position.y);
            // Ledge probe: a 0.2-long ray starting 0.2 ahead and 0.1 below the pivot on the
            // Default layer; finding nothing solid turns the zombie around.
            RaycastHit2D hit = Physics2D.Raycast(origin + Vector2.right * 0.2f * direction + Vector2.down * 0.1f, Vector2.right * direction, 0.2f, layerMask);
            if (hit.collider == null || hit.collider.isTrigger)
            {
                SetDirection(-direction);
            }
            
        }

    }

    void SetDirection(int dir)
    {
        direction = dir;
        // A negative x scale mirrors the model to face left.
        model.transform.localScale = new Vector3(direction, 1f, 1f);
    }

    
    bool CheckFront()
    {
        int layerMask = 1 << LayerMask.NameToLayer("Default");
        Vector2 origin = new Vector2(transform.position.x, transform.position.y);
        // Reports whether a solid collider lies in a 1.5-long upward ray 0.7 ahead.
        RaycastHit2D hit = Physics2D.Raycast(origin + Vector2.right * 0.7f * direction, Vector2.up, 1.5f, layerMask);
        if (hit.collider != null && !hit.collider.isTrigger)
            return true;
        return false;
    }

    public void SetDie()
    {
        died = true;

        GameData.instance.killedZombies++;
        // Progress is a percentage: 5 kills against a goal of 50 reports 10.
        if (Social.localUser.authenticated)
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID", GameData.instance.killedZombies * 100f / GameDataConst.ACHIEVEMENT_KILLING_ZOMBIE_COUNT, (bool success) => {  });

        if (GameData.instance.disabledParticles)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Destroy(GetComponent<Rigidbody2D>());
            Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
            foreach (Collider2D col in colliders)
            {
                Destroy(col);
            }
            // rb still refers to the body here because Destroy takes effect only at the end of the
            // frame.
            rb.velocity = Vector3.zero;
            Camera.main.GetComponent<CameraController>().diedObjects.Add(this.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (died)
            return;
        var hitY = collision.contacts[0].point.y - transform.position.y;
        var hitBody = collision.collider.GetComponentInParent<Rigidbody2D>();
        if (hitBody != null && hitBody.name != "Character" && !hitBody.name.Contains("BongBay") && !hitBody.name.Contains("Zombie"))
        {
            var sqrVelo = Vector2.SqrMagnitude(hitBody.velocity);
            // A body at speed 2 (squared 4) kills when the contact is 0.6 above the pivot but not
            // at 0.3; at speed 2.5 (squared 6.25) a contact 0.3 up is enough.
            if ((sqrVelo > 2f && hitY > 0.5f) || (sqrVelo > 5f && hitY > 0.2f))                
            {
                SetDie();
            }
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        float hitY = collision.contacts[0].point.y - transform.position.y;
        if (hitY < 0.03f)//hit on the ground
        {
            if (!grounedColliders.Contains(collision.collider))
            {
                grounedColliders.Add(collision.collider);
            }
        }
        else
        {
            // A contact higher up no longer counts as ground.
            grounedColliders.Remove(collision.collider);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (grounedColliders.Contains(collision.collider))
        {
            grounedColliders.Remove(collision.collider);
        }
    }
}
