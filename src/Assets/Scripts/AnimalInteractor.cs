/*
 * Makes an animal flee from characters: when a collider tagged "Character" enters its trigger, it
 * picks a point runDistance away, directly opposite that collider, and FixedUpdate slides the
 * Rigidbody2D there at runSpeed. The isRunning flag links the two handlers: it is set when a
 * flight starts, blocks new flights until the point is reached, and mirrors the Animator's
 * IsRunning bool.
 */
using UnityEngine;

public class AnimalInteractor : MonoBehaviour
{
    [Header("Colliders")]
    public Collider2D movementCollider;
    public Collider2D detectionCollider;

    [Header("Run Settings")]
    public float runDistance = 5f;
    public float runSpeed = 3f;

    private Rigidbody2D rb;
    private Animator animator;
    private SpriteRenderer sr;
    private Vector2 runTarget;
    private bool isRunning;
    private Vector3 originalScale;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        originalScale = transform.localScale;

        if (movementCollider == null)
            Debug.LogWarning("Movement collider není přiřazen!");
        if (detectionCollider == null)
            Debug.LogWarning("Detection collider není přiřazen!");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignorujeme vlastní detekci a kontrolujeme tag "Character"
        if (collision != detectionCollider && collision.CompareTag("Character"))
        {
            // A character entering mid-flight is ignored; the current target stands until it is
            // reached.
            if (isRunning) return;

            Vector2 awayDir = (rb.position - (Vector2)collision.transform.position);
            // Coincident positions give no usable direction, so the animal flees to the right.
            if (awayDir.magnitude < 0.01f) awayDir = Vector2.right;
            awayDir.Normalize();

            // Example: animal at (0,0), character at (-2,0), runDistance 5: the direction is
            // (1,0), the target is (5,0) and flipX becomes true.
            runTarget = rb.position + awayDir * runDistance;
            isRunning = true;
            animator.SetBool("IsRunning", true);
            sr.flipX = awayDir.x > 0;
        }
    }

    private void FixedUpdate()
    {
        if (!isRunning) return;

        // MoveTowards never overshoots; at runSpeed 3 and a 0.02 s fixed step the body covers 0.06
        // per step.
        rb.MovePosition(Vector2.MoveTowards(
            rb.position,
            runTarget,
            runSpeed * Time.fixedDeltaTime
        ));

        if (Vector2.Distance(rb.position, runTarget) < 0.05f)
        {
            isRunning = false;
            animator.SetBool("IsRunning", false);
        }
    }
}
