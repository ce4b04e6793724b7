/*
 * Destroys this object one second after it collides with anything.
 */
using UnityEngine;

public class proiettile : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject, 1);
    }


}
