/*
 * Handles the player's contact with hazards and goals. Touching a Bad or AlsoBad collider, or
 * entering a light trigger, reloads the current scene, and entering a Win trigger shows the win
 * text after a delay. It reaches into the PlayerMovePlatformer on the same object, disabling it
 * during knockback and clearing its canMove flag on a win. PlayerGrab reads and writes pGrab as a
 * shared flag so only one grab is held at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
public class PlayerCollision : MonoBehaviour
{

    private Rigidbody2D rb2D;
    private Animator anim;
    private PlayerMovePlatformer playerMove;

    public bool beenHit;
    public float knockbackForce = 350f;
    public float knockbackDuration = 0.45f;
    public float knockbackYScaler = 1.5f;
    /// <summary>
    /// This is false unless set in the Inspector, and PlayerGrab only starts a grab while it is
    /// true.
    /// </summary>
    public bool pGrab;
    public GameObject winText;

    public float winDelay;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        playerMove = GetComponent<PlayerMovePlatformer>();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        
        if(other.gameObject.tag == "Bad" || other.gameObject.tag == "AlsoBad")
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            // The direction is +1 when the player is at or to the right of the other object, so
            // the push is away from it.
            if (transform.position.x >= other.gameObject.transform.position.x)
            {
                StartCoroutine(Knockback(1f));
            }
            else
            {
                StartCoroutine(Knockback(-1f));
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Win")
        {
            StartCoroutine(Win());
        }
        if(collision.gameObject.tag == "light")
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    private IEnumerator Knockback(float knockbackDirection)
    {
        playerMove.enabled = false;
        rb2D.velocity = Vector2.zero;
        // Zeroing velocity first keeps every knockback the same size; the vertical part is
        // knockbackForce / knockbackYScaler, e.g. 350 / 1.5 ≈ 233.
        rb2D.AddForce(new Vector2(knockbackDirection * knockbackForce, knockbackForce / knockbackYScaler));
        yield return new WaitForSeconds(knockbackDuration);
        playerMove.enabled = true;

    }

    private IEnumerator Win()
    {
        yield return new WaitForSeconds(winDelay);
        playerMove.canMove = false;
        winText.SetActive(true);
    }
}
