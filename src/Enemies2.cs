/*
 * Moves an enemy endlessly between two transforms, pausing stopTime at each end. Touching the
 * player damages it and shows punchSprite for one second. Touching a Bullet-layer object destroys
 * both objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemies2 : MonoBehaviour {

    public Transform firstPosition;
    public Transform secondPosition;
    public float stopTime;
    public float speed;

    public Sprite punchSprite;

    bool isPatrol = true;

    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        StartCoroutine(Patrol());
    }

    IEnumerator Patrol()
    {   
        while (true)
        {
            anim.SetTrigger("Move");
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

            while (Vector2.Distance(this.transform.position, secondPosition.position) > 0f)
            {

                // Here Move is triggered every frame of the return leg, while the outbound leg
                // fires it once.
                anim.SetTrigger("Move");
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
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Player.Instance.Damage();
            // Hit runs on this object, so if the object is destroyed within that second, the
            // coroutine ends before the sprite is restored.
            StartCoroutine(Hit());
        }

        if (collision.gameObject.layer == LayerMask.NameToLayer("Bullet"))
        {
            // Destroy takes effect after the current frame, so the next line still runs.
            Destroy(gameObject);
            Destroy(collision.gameObject);
        }
    }

    IEnumerator Hit()
    {
        // The current sprite is saved first so that it can be put back after one second of scaled
        // time.
        Sprite nowSprite = this.GetComponent<SpriteRenderer>().sprite;
        this.GetComponent<SpriteRenderer>().sprite = punchSprite;
        yield return new WaitForSeconds(1);
        this.GetComponent<SpriteRenderer>().sprite = nowSprite;

    }
}
