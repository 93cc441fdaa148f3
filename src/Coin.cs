using UnityEngine;

public class Coin : MonoBehaviour
{
    public int rotateSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        // Rotation is applied per physics step, so rotateSpeed is degrees per fixed step, not per
        // second.
        transform.Rotate(0, rotateSpeed, 0);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Matches by object name, as set by MapManager when it spawns the player.
        if (other.gameObject.name == "Player")
        {
            Debug.Log("COIN FOUND!");
            // Depends on an object named "LevelManager" existing in the scene; Find returns null
            // otherwise.
            GameObject.Find("LevelManager").GetComponent<LevelManager>().CoinFound++;
            Destroy(gameObject);
        }
    }
}
