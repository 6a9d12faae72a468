/*
 * Moves the player from input-system move values, keeps it inside a rectangle of map bounds and
 * feeds the walking direction to the Animator. OnMove stores the latest input, Update applies it
 * each frame, and StartGame returns the player to the position recorded in Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class PlyerMovement : MonoBehaviour
{
    private Vector2 move;

    public float speed;
    private Animator animator;
    [Header("Map Bounds")]
    public float minX;
    public float maxX = 10f;
    public float minY;
    public float maxY = 10f;

    private Vector3 defaultPosition;

    public UnityEvent onGameStart;
    private void Start()
    {
        defaultPosition = transform.position;
    }
    private void Update()
    {

        // Example: speed 4, input (1,0) and a 0.02 s frame move the player 0.08; at x 9.95 with
        // maxX 10 the result is clamped to 10.
        transform.position += new Vector3(move.x, move.y, 0) * speed * Time.deltaTime;
        float clampedX = Mathf.Clamp(transform.position.x, minX, maxX);
        float clampedY = Mathf.Clamp(transform.position.y, minY, maxY);
        transform.position = new Vector3(clampedX, clampedY, transform.position.z);
        animator = this.GetComponent<Animator>();

    }
    public void OnMove(InputAction.CallbackContext context)
    {
        animator.SetBool("IsWalking", true);
        // On release the previous move is still stored, so LastInputX and LastInputY keep the last
        // facing before the zero input overwrites move.
        if (context.canceled)
        {
            animator.SetBool("IsWalking", false);
            animator.SetFloat("LastInputX", move.x);
            animator.SetFloat("LastInputY", move.y);
        }
        move = context.ReadValue<Vector2>();
        Debug.Log(move);
        // nastaveni hodnoty animator controlleru
        animator.SetFloat("InputX", move.x);
        animator.SetFloat("InputY", move.y);

    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // With the default bounds of 0 to 10 the box is centred at (5,5) and is 10 units wide and
        // high.
        Vector3 center = new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, 0);
        Vector3 size = new Vector3(maxX - minX, maxY - minY, 0);
        Gizmos.DrawWireCube(center, size);
    }

    public void StartGame()
    {
        transform.position = defaultPosition;
        onGameStart.Invoke();
    }

}
