using UnityEngine;

public class reflection : MonoBehaviour
{
    public GameObject reflectedBeam;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Light entering activates the reflected beam; nothing here deactivates it.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "light")
        {
            reflectedBeam.SetActive(true);
        }
    }
}
