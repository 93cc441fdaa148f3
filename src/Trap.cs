using UnityEngine;

public class Trap : MonoBehaviour
{
    public Transform StaticWallTransform;
    private GameObject Wall;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Drops a static wall on the trap tile when the player enters it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Player")
        {
            Transform currentTransform = null;

            Destroy(Wall);
            currentTransform = Instantiate(StaticWallTransform, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            currentTransform.name = "Trap_StaticWall_[" + transform.position.x + "," + transform.position.y + "]";
            // A repeated trigger replaces the tracked wall, so only one wall stands on the tile.
            Wall = currentTransform.gameObject;

            Debug.Log("ahahahahahahah CHEHHHH");
        }
    }

    /// <summary>
    /// Destroys the tracked wall along with the trap so a map reset removes it.
    /// </summary>
    void OnDestroy()
    {
        Destroy(Wall);
    }
}
