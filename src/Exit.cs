using UnityEngine;
using UnityEngine.SceneManagement;

public class Exit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Player")
        {
            // SendMessage runs LevelManager.Exit before the scene load below replaces everything.
            GameObject.Find("LevelManager").SendMessage("Exit");
            SceneManager.LoadScene("Menu");
        }
    }

}
