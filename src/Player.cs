using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour {

    private static Player instance;

    public float speed;
    public float jumpForce;
    public float stopTime;
    public GameObject bullet;
    public float bulletSpeed;
    public AudioClip music;

    [HideInInspector]
    public bool hit;

    Animator anim;
    Rigidbody2D rb;

    public static Player Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Each scene supplies its own player, as it does its LevelManager.
    /// </summary>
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

    void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Walking over a tile plays its azione.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Action") && collision.GetComponent<Action>() != null)
        {
            collision.GetComponent<Action>().Play();
        }
    }

    public void Move()
    {
        anim.SetTrigger("Move");
        rb.velocity = new Vector2(speed, rb.velocity.y);
    }

    public void Stop()
    {
        StartCoroutine(Pausa());
    }

    /// <summary>
    /// Halts for stopTime, as the enemies do at each end of their patrol, then walks on.
    /// </summary>
    IEnumerator Pausa()
    {
        anim.SetTrigger("Stop");
        rb.velocity = new Vector2(0f, rb.velocity.y);
        yield return new WaitForSeconds(stopTime);
        Move();
    }

    /// <summary>
    /// Pushes away from the ground, which lies up while gravity is turned over.
    /// </summary>
    public void Jump()
    {
        anim.SetTrigger("Jump");
        rb.velocity = new Vector2(rb.velocity.x, rb.gravityScale < 0 ? -jumpForce : jumpForce);
    }

    public void Crouch()
    {
        anim.SetTrigger("Crouch");
    }

    public void Hit()
    {
        anim.SetTrigger("Hit");
        hit = true;
    }

    public void Shoot()
    {
        GameObject colpo = Instantiate(bullet, transform.position, Quaternion.identity);
        colpo.GetComponent<Rigidbody2D>().velocity = new Vector2(bulletSpeed, 0f);
    }

    public void ChangeGravity()
    {
        rb.gravityScale = -rb.gravityScale;
    }

    /// <summary>
    /// Switches to the other music, which puts every Enemies1 to sleep.
    /// </summary>
    public void ChangeMusic()
    {
        GameManager.Instance.audioMixer.clip = music;
        GameManager.Instance.audioMixer.Play();
        foreach (Enemies1 nemico in FindObjectsOfType<Enemies1>())
        {
            nemico.Sleep();
        }
    }

    public void Damage()
    {
        anim.SetTrigger("Damage");
        rb.velocity = new Vector2(0f, 0f);
        LevelManager.Instance.ReloadScene();
    }
}
