/*
 * Ends a level when the player reaches this trigger. It starts the player's Victory animation,
 * halts its body and spawns two effect objects here. After timed waits it shows the loading
 * animation and hands levelName to GameManager to load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndBug : MonoBehaviour {

    public GameObject fuochi;
    public GameObject fuochi2;
    public string levelName;

    public Camera cameraMain;
    public GameObject loadingAnimation;
    public GameObject canvas;
    

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            // Only colliders that carry an Animator count, and the same object's Rigidbody2D is
            // then used without a check.
            if (collision.gameObject.GetComponent<Animator>() != null)
            {
                collision.gameObject.GetComponent<Animator>().SetTrigger("Victory");
                collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
                Instantiate(fuochi, transform.position, transform.rotation);
                Instantiate(fuochi2, transform.position, transform.rotation);
                StartCoroutine(LoadNewLevel());
            }
        }
    }


    IEnumerator LoadNewLevel()
    {
        // The total delay before loading is 7 seconds of scaled time: 2 before the loading screen
        // and 5 after it.
        yield return new WaitForSeconds(2);
        loadingAnimation.SetActive(true);
        canvas.SetActive(false);
        cameraMain.enabled = false;

        yield return new WaitForSeconds(5);
        GameManager.Instance.LoadScene(levelName);
    }

    
}
