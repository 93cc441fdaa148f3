using UnityEngine;

/// <summary>
/// Does nothing; player spawning is done by MapManager.
/// </summary>
public class Spawner : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void spawnPlayer()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
