using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class gate : MonoBehaviour
{
    public string nextLevel;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            StartCoroutine(endGame());
        }
    }

     /// <summary>
     /// The half-second delay runs before the load; nextLevel must name a scene added to the build
     /// settings.
     /// </summary>
     public IEnumerator endGame()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(nextLevel);
    }
}
