/*
 * Holds the level's mode flags and camera zoom. It starts paused, and PlayScene sets the player
 * moving and switches to play. Update eases the main camera's orthographic size between
 * pauseViewValue and playViewValue while playView or pauseView is set. SpeedUp, BackToMenu and
 * ReloadScene are public.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

    private static LevelManager instance;
    /// <summary>
    /// Because it is static, the speed step persists across LevelManager instances and scene loads.
    /// </summary>
    static int indexSpeed = 1;
    public TextMeshProUGUI textButton;

    [HideInInspector]
    public bool play;
    [HideInInspector]
    public bool pause;

    public float pauseViewValue;
    public float playViewValue;
    public bool playView;
    public bool pauseView;

    float t = 0;

    public static LevelManager Instance
    {
        get
        {
            return instance;
        }

        set
        {
            instance = value;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        play = false;
        pause = true;
        pauseView = true;


    }
    
    public void PlayScene()
    {
        Player.Instance.Move();
        play = true;
        pause = false;
        playView = true;
        pauseView = false;
        
    }

    public void SpeedUp()
    {
        // Starting from indexSpeed 1 and scale 1, the first three presses set scale 1, 2 and 3,
        // each adding a '>'. At 3, a press resets the scale to 1 and the text to '>', leaving
        // indexSpeed at 2, so later presses cycle 2, 3, 1.
        if (Time.timeScale == 3)
        {
            indexSpeed = 1;
            Time.timeScale = indexSpeed;
            textButton.text = ">";
        }

        else
        {
            Time.timeScale = indexSpeed;
            textButton.text = textButton.text + ">";
        }

        indexSpeed++;
    }

    public void BackToMenu(string sceneMenu)
    {
        GameManager.Instance.LoadScene(sceneMenu);
    }

    public void ReloadScene()
    {  
        GameManager.Instance.LoadScene(SceneManager.GetActiveScene().name);
    }

    // Update is called once per frame
    void Update() {

        if (playView)
        {
            t += Time.deltaTime;
            // SmoothStep clamps t to 1, so the size lands exactly on the target and the equality
            // test ends the transition. t is reset for the next transition.
            Camera.main.orthographicSize = Mathf.SmoothStep(pauseViewValue, playViewValue, t);
            if (Camera.main.orthographicSize == playViewValue)
            {
                playView = false;
                t = 0;
            }

        }

        else if(pauseView)
        {
            t += Time.deltaTime;
            Camera.main.orthographicSize = Mathf.SmoothStep(playViewValue, pauseViewValue, t);
            if (Camera.main.orthographicSize == pauseViewValue)
            {
                pauseView = false;
                t = 0;
            }
        }

        
    }

  

}
