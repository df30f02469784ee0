using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class start : MonoBehaviour
{
    public Player player;
    public int playerId;

    // Start is called before the first frame update
    void Start()
    {
        player = ReInput.players.GetPlayer(playerId);
        
    }

    // Update is called once per frame
    void Update()
    {
        // The Jump button on the Rewired player chosen by playerId starts the game at "level1".
        if (player.GetButtonDown("Jump"))
        {
            SceneManager.LoadScene("level1");
        }
            
    }
}
