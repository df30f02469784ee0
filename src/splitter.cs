using UnityEngine;

public class splitter : MonoBehaviour
{
    public GameObject splitBeam1;
    public GameObject splitBeam2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Both split beams switch on together, which is the pair converge checks for.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "light")
        {
            splitBeam1.SetActive(true);
            splitBeam2.SetActive(true);
        }
    }
}
