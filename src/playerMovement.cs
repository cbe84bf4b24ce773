/*
 * Moves the player from raw input axes each physics step, turns the sprite to the last pressed
 * WASD key, and snaps the main camera to a camera holder when the player enters a new holder's
 * trigger.
 */
using UnityEngine;

public class playerMovement : MonoBehaviour
{
    public bool isPaused = false;

    private Direction facingDirection;
    /// <summary>
    /// Tracks the direction whose sprite is shown, so the sprite is only swapped when facing
    /// changes.
    /// </summary>
    private Direction lastFacedDirection;
    [SerializeField] private Sprite[] playerSprites = new Sprite[4];
    public float playerSpeed;
    public Rigidbody2D rb;

    public GameObject lastCameraHolder;

    void Start()
    {
        facingDirection = Direction.Down;
        lastFacedDirection = Direction.Down;
    }

    void FixedUpdate()
    {
        // Raw axes skip input smoothing, so the player starts and stops at once.
        rb.velocity = new Vector2(Input.GetAxisRaw("Horizontal") * playerSpeed, Input.GetAxisRaw("Vertical") * playerSpeed);

        // Checks run W, A, S, D and a later key overrides an earlier one, so holding W and D faces
        // Right.
        if (Input.GetKey(KeyCode.W))
        {
            facingDirection = Direction.Up;
        }
        if (Input.GetKey(KeyCode.A))
        {
            facingDirection = Direction.Left;
        }
        if (Input.GetKey(KeyCode.S))
        {
            facingDirection = Direction.Down;
        }
        if (Input.GetKey(KeyCode.D))
        {
            facingDirection = Direction.Right;
        }
        if (lastFacedDirection != facingDirection)
        {
            UpdateFacingTexture();
        }
    }

    /// <summary>
    /// Sprite slots are ordered Left, Right, Down, Up; any other value falls back to slot 0.
    /// </summary>
    void UpdateFacingTexture()
    {
        switch (facingDirection)
        {
            case Direction.Left:
                gameObject.GetComponent<SpriteRenderer>().sprite = playerSprites[0];
                break;
            case Direction.Right:
                gameObject.GetComponent<SpriteRenderer>().sprite = playerSprites[1];
                break;
            case Direction.Down:
                gameObject.GetComponent<SpriteRenderer>().sprite = playerSprites[2];
                break;
            case Direction.Up:
                gameObject.GetComponent<SpriteRenderer>().sprite = playerSprites[3];
                break;
            default:
                gameObject.GetComponent<SpriteRenderer>().sprite = playerSprites[0];
                break;
        }
        lastFacedDirection = facingDirection;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("CameraHolder"))
        {
            // Skipping the holder last snapped to avoids re-snapping when the player re-enters the
            // same trigger.
            if (col.gameObject != lastCameraHolder)
            {
                Camera.main.gameObject.GetComponent<CameraSnapper>().SnapToCameraHolder(col.gameObject);
                lastCameraHolder = col.gameObject;
            }
        }
    }
}
