using UnityEngine;

public class TrapDelayed : MonoBehaviour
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

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Player")
        {
            // The wall appears one second later; if the trap is destroyed first, the pending
            // Invoke is dropped.
            Invoke("DropWall", 1.0f);
        }
    }

    /// <summary>
    /// Same as Trap: a second entry within the second replaces the wall kept in Wall.
    /// </summary>
    void DropWall()
    {
        Transform currentTransform = null;

        Destroy(Wall);
        currentTransform = Instantiate(StaticWallTransform, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
        currentTransform.name = "Trap_StaticWall_[" + transform.position.x + "," + transform.position.y + "]";
        Wall = currentTransform.gameObject;

        Debug.Log("ahahahahahahah CHEHHHH");
    }

    /// <summary>
    /// Removes the spawned wall when the trap is cleared by a reset.
    /// </summary>
    void OnDestroy()
    {
        Destroy(Wall);
    }
}
