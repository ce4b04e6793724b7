/*
 * Damages the player on trigger contact. Sound plays the attached AudioSource and does nothing
 * when there is none.
 */
using UnityEngine;

public class Rocks : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Player.Instance.Damage();
        }
    }

    public void Sound()
    {
        if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
    }
    
}
