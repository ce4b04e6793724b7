/*
 * When a Player-layer collider enters the trigger, this plays the attached sound, swaps to the
 * pressed sprite and flips the active state of each listed platform.
 */
using System.Collections.Generic;
using UnityEngine;

public class Button : MonoBehaviour {

    public Sprite pressedButton;
    public List<GameObject> platforms;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            GetComponent<AudioSource>().Play();
            GetComponent<SpriteRenderer>().sprite = pressedButton;
            foreach (GameObject piattaforma in platforms)
            {
                // Toggling rather than enabling means a second entry reverts the platforms.
                piattaforma.SetActive(!piattaforma.activeSelf);
            }

        }


    }
}
