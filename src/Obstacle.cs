/*
 * Damages the player whenever a Player-layer collider enters this trigger.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Player.Instance.Damage();
        }
    }

}
