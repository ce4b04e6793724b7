/*
 * Calls Player damage when a Player-layer collider enters this trigger.
 */
using UnityEngine;

public class Trap : MonoBehaviour {



    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Player.Instance.Damage();
        }
    }
}
