/*
 * Lets an object be carried by the object named Player. While the player is inside this object's
 * trigger and the player's pGrab flag is set, holding Grab parents the object to the player, stops
 * its physics, enlarges its collider and switches the player to grabbingSpeed. Releasing Grab
 * undoes each change and sets pGrab again, so another object can then be grabbed.
 */
using UnityEngine;
using Rewired;

public class PlayerGrab : MonoBehaviour
{
    public GameObject playerS;
    public Player player;

    public int playerNum;

    public bool canGrab;
    public bool isGrabbed;

    public Rigidbody2D rb2d;
    public CapsuleCollider2D cc;

    public PlayerMovePlatformer pm;
    public PlayerCollision pc;

    public int grabbingSpeed;
    public int normalSpeed;

    // Start is called before the first frame update
    void Start()
    {
        player = ReInput.players.GetPlayer(playerNum);
        playerS = GameObject.Find("Player");
        rb2d = GetComponent<Rigidbody2D>();
        cc = GetComponent<CapsuleCollider2D>();
        pm = GameObject.Find("Player").GetComponent<PlayerMovePlatformer>();
        pc = GameObject.Find("Player").GetComponent<PlayerCollision>();
    }

    // Update is called once per frame
    void Update()
    {
        // This block runs before the held block below, so on the frame of a grab canGrab is
        // cleared at once.
        if(canGrab == true && pc.pGrab == true)
        {
            if (player.GetButtonSinglePressHold("Grab") == true)
            {
                transform.parent = playerS.transform;
                pm.isGrabbing = true;
                cc.size = new Vector2(4, 4);
                rb2d.simulated = false;
                isGrabbed = true;
                pc.pGrab = false;
                pm.playerSpeed = grabbingSpeed;
            }


        }
        if(isGrabbed == true)
        {
            canGrab = false;
            pc.pGrab = false;
            if(player.GetButtonUp("Grab") == true)
            {
                transform.parent = null;
                pm.isGrabbing = false;
                cc.size = new Vector2(2f, 0.6f);
                rb2d.simulated = true;
                isGrabbed = false;
                pc.pGrab = true;
                pm.playerSpeed = normalSpeed;
            }


        }
       
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            canGrab = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any collider leaving the trigger clears canGrab, not only the player.
        canGrab = false;
    }

}
