using UnityEngine;

public class converge : MonoBehaviour
{
    public GameObject convergeBeam;
    public GameObject splitBeam1;
    public GameObject splitBeam2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Both split beams must be active; nothing here turns the converged beam off again.
        if(splitBeam1.activeSelf && splitBeam2.activeSelf)
        {
            convergeBeam.SetActive(true);
        }
    }
}
