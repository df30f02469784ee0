/*
 * Drives a platformer character from Rewired input. Update reads the horizontal axis, detects
 * ground with two linecasts, counts jumps and sets animator values, and FixedUpdate applies
 * horizontal velocity and any pending jump. The jumpNow flag carries a press read in Update over
 * to the next physics step. Other components steer it through public fields: canMove false skips
 * both updates, isGrabbing blocks jumps, and PlayerGrab swaps playerSpeed while grabbing.
 */
using UnityEngine;
using Rewired;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
public class PlayerMovePlatformer : MonoBehaviour
{

    public float playerSpeed = 15f;
    public int totalJumps = 1;
    public float jumpForce = 900f;

    private int jumpCount;
    public bool jumpNow;
    public bool isGrounded;
    public bool canMove = true;

    private Vector2 direction;

    private Rigidbody2D rb2D;
    private Animator anim;

    public LayerMask groundLayer;

    private Transform groundCheckL;
    private Transform groundCheckR;

    public Player player;
    public int playerId;

    private SpriteRenderer spriteR;

    public bool isGrabbing;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        spriteR = GetComponent<SpriteRenderer>();

        groundCheckL = transform.Find("GroundCheckL").transform;
        groundCheckR = transform.Find("GroundCheckR").transform;

        player = ReInput.players.GetPlayer(playerId);

    }

    // Update is called once per frame
    void Update()
    {
        if(canMove == true)
        {
            direction.x = player.GetAxisRaw("MoveH");
            // Each check runs from the player's height at the check point's x down to the check
            // point, and hits only groundLayer.
            RaycastHit2D hitL = Physics2D.Linecast(new Vector2(groundCheckL.position.x, transform.position.y), groundCheckL.position, groundLayer);
            RaycastHit2D hitR = Physics2D.Linecast(new Vector2(groundCheckR.position.x, transform.position.y), groundCheckR.position, groundLayer);
            Debug.DrawLine(new Vector2(groundCheckL.position.x, transform.position.y), groundCheckL.position, Color.red);
            Debug.DrawLine(new Vector2(groundCheckR.position.x, transform.position.y), groundCheckR.position, Color.red);


            // Ground also needs vertical speed under 1, so rising or falling past a ledge doesn't
            // count, and the left check wins when both hit. Parenting to the ground's transform
            // makes a moving platform carry the player.
            if (hitL && Mathf.Abs(rb2D.velocity.y) < 1f)
            {
                isGrounded = true;
                transform.parent = hitL.collider.transform;
            }
            else if (hitR && Mathf.Abs(rb2D.velocity.y) < 1f)
            {
                isGrounded = true;
                transform.parent = hitR.collider.transform;
            }
            else
            {
                transform.parent = null;
                isGrounded = false;
            }

            if (isGrounded)
            {
                jumpCount = 0;
            }

            // jumpCount resets only while grounded, so totalJumps 2 allows one extra press in the
            // air.
            if(player.GetButtonDown("Jump") && isGrabbing == false && jumpCount < totalJumps)
            {
                jumpNow = true;
                jumpCount++;
            }

            Flip();
            // The cast truncates toward zero, so an analog value of -0.7 sends 0.
            anim.SetInteger("isMoving", (int)direction.x);
            anim.SetBool("isGrounded", isGrounded);
        }

    }

    private void FixedUpdate()
    {
        if(canMove == true)
        {
            rb2D.velocity = new Vector2(direction.x * playerSpeed, rb2D.velocity.y);

            if (jumpNow)
            {
                Jump();
            }
        }

    }

    void Flip()
    {
        // direction.y is never set, so the normalized x is only -1, 0 or 1.
        if (direction.normalized.x != 0)
        {
            if (direction.normalized.x == 1)
            {
                spriteR.flipX = false;
            }
            else
            {
                spriteR.flipX = true;
            }
        }
    }

    private void Jump()
    {
        rb2D.velocity = new Vector2(rb2D.velocity.x, 0);
        rb2D.AddForce(Vector2.up * jumpForce);
        jumpNow = false;
    }

    void OnApplicationPause(bool pause)
    {
        transform.parent = null;
    }

}
