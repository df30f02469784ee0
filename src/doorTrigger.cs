using UnityEngine;

public class doorTrigger : MonoBehaviour
{
    public GameObject openDoor;
    public GameObject lockedDoor;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Light entering swaps the locked door for the open one; nothing here swaps them back.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "light")
        {
            lockedDoor.SetActive(false);
            openDoor.SetActive(true);
        }
    }
}
