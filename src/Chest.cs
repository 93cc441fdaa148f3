using UnityEngine;

public class Chest : MonoBehaviour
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
        // Only the object named exactly "Player" counts; MapManager gives the spawned player that
        // name, so renaming it breaks pickups.
        if (other.gameObject.name == "Player")
        {
            Debug.Log("CHEST FOUND!");
            GameObject.Find("LevelManager").GetComponent<LevelManager>().ChestFound++;
            Destroy(gameObject);
        }
    }
}
