/*
 * A player that arrives with hit set turns on the rock's Animator, deactivates this wall and has
 * hit cleared. Otherwise the player takes damage.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
    
    public Sprite wallOff;
    public GameObject  rock;

    

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            if (Player.Instance.hit)
            {
                
                rock.GetComponent<Animator>().enabled = true;
                GetComponent<BoxCollider2D>().enabled = false;
                // Deactivating the object stops any further trigger contacts with this wall.
                gameObject.SetActive(false);
                Player.Instance.hit = false;
            }

            else
            {
                Player.Instance.hit = false;
                Player.Instance.Damage();
            }

        }
        
    }
}
