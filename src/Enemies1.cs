/*
 * Patrols an enemy back and forth between two transforms, damages the player on contact, and can
 * be put to sleep and woken. Start runs the Patrol coroutine. Sleep ends it by clearing awake and
 * disables the box collider, and Asleep starts a fresh Patrol and re-enables the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemies1 : MonoBehaviour {

    public Transform firstPosition;
    public Transform secondPosition;
    public float stopTime;
    public float speed;

    private SpriteRenderer renderer;
    Animator anim;

    bool isPatrol = true;
    bool awake = true;

    void Start()
    {
        anim = GetComponent<Animator>();
        StartCoroutine(Patrol());
        renderer = GetComponent<SpriteRenderer>();

        
    }

    /// <summary>
    /// Walks between the two points and waits stopTime at each end. The loop runs until awake is
    /// cleared.
    /// </summary>
    IEnumerator Patrol()
    {
        // awake is read only here, so a leg in progress keeps moving, and then waits, after Sleep.
        while (awake)
        {
            anim.SetTrigger("Move");
            // The leg ends only on exact arrival. MoveTowards never overshoots, so the distance
            // reaches zero once a step of speed*deltaTime covers it.
            while (Vector2.Distance(this.transform.position, firstPosition.position) > 0f)
            {
                if (isPatrol)
                {
                    this.transform.position = Vector2.MoveTowards(this.transform.position, firstPosition.position, speed * Time.deltaTime);
                    
                }

                yield return null;
            }

            anim.SetTrigger("Stop");
            yield return new WaitForSeconds(stopTime);
            anim.SetTrigger("Move");

            while (Vector2.Distance(this.transform.position, secondPosition.position) > 0f)
            {
                if (isPatrol)
                {
                    this.transform.position = Vector2.MoveTowards(this.transform.position, secondPosition.position, speed * Time.deltaTime);
                   
                }

                yield return null;
            }

            anim.SetTrigger("Stop");
            yield return new WaitForSeconds(stopTime);
        }
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Player.Instance.Damage();
        }
    }


    

    public void Sleep()
    {
        anim.SetTrigger("Sleep");
        // Clearing awake ends the patrol loop at its next check.
        awake = false;
        // With this BoxCollider2D off, trigger contacts through it stop while the enemy sleeps.
        GetComponent<BoxCollider2D>().enabled = false;
    }


    /// <summary>
    /// Patrol restarts from wherever the enemy stands and heads to firstPosition first.
    /// </summary>
    public void Asleep()
    {
        

        anim.SetTrigger("Move");
        awake = true;
        StartCoroutine(Patrol());
        GetComponent<BoxCollider2D>().enabled = true;

    }



}
