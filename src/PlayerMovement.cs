/*
 * Reads movement and checkpoint keys each frame in Update and applies the stored direction as
 * velocity in FixedUpdate, so physics always uses the latest input. E alternates between dropping
 * a checkpoint and teleporting back to it.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed;
    public Animator animator;
    public Rigidbody2D rigidbody;
    public Transform CheckpointTransform;

    private Vector2 moveDirection;
    private GameObject Checkpoint;
    private bool HasCheckpoint;

    // Start is called before the first frame update
    void Start()
    {
        HasCheckpoint = false;
    }

    // Update is called once per frame
    void Update()
    {
        ProcessInputs();
    }

    void FixedUpdate()
    {
        Move();
    }

    void ProcessInputs()
    {
        float moveX = Input.GetAxisRaw("Horizontal");
        float moveY = Input.GetAxisRaw("Vertical");

        // Horizontal input wins over vertical for facing; with no input, Direction keeps its last
        // value.
        if (moveX > 0f)
        {
            animator.SetInteger("Direction", 2);
        } else if (moveX < 0f)
        {
            animator.SetInteger("Direction", 4);
        } else if (moveY > 0f)
        {
            animator.SetInteger("Direction", 3);
        } else if (moveY < 0f)
        {
            animator.SetInteger("Direction", 1);
        }

        // Not normalised, so with both axes at 1 the speed is about 1.41 times moveSpeed.
        moveDirection =  new Vector2(moveX, moveY);

        if (Input.GetKeyDown(KeyCode.E) && !HasCheckpoint)
        {
            Transform checkpointInstance = Instantiate(CheckpointTransform, new Vector3(this.transform.position.x, this.transform.position.y, 0), Quaternion.identity);
            checkpointInstance.name = "Checkpoint";
            Checkpoint = checkpointInstance.gameObject;
            HasCheckpoint = true;
        }
        else if(Input.GetKeyDown(KeyCode.E) && HasCheckpoint)
        {
            // Sets the transform directly; the checkpoint is then removed, so the next E press
            // drops a new one.
            this.transform.position = Checkpoint.transform.position;
            HasCheckpoint = false;
            Destroy(Checkpoint);
        }
    }

    void Move()
    {
        rigidbody.velocity = new Vector2(moveDirection.x * moveSpeed, moveDirection.y * moveSpeed);
    }

    /// <summary>
    /// Removes a pending checkpoint when the player is destroyed, as MapManager does on an R reset.
    /// </summary>
    void OnDestroy()
    {
        Destroy(Checkpoint);
    }

}
