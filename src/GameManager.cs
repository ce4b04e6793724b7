/*
 * Keeps one persistent GameManager across scene loads and loads scenes by name asynchronously.
 * Awake keeps the first instance and marks it DontDestroyOnLoad, and it destroys any later copy,
 * so other scripts reach the survivor through Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {


    private static GameManager instance = null;
    public AudioSource audioMixer;
    public AudioSource sfxMixer;

    public static GameManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }

    public void LoadScene(string scene)
    {
        StartCoroutine(AsyncLoadScene(scene));
       
    }
    IEnumerator AsyncLoadScene(string scene)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene);

        // The loop only waits, and nothing runs after completion. The new scene activates on its
        // own because allowSceneActivation keeps its default.
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

    }
}
