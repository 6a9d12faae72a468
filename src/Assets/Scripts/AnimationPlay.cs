/*
 * Fires the Animator's Hit trigger whenever a collision starts with an object tagged Player; the
 * Animator is fetched once in Start.
 */
using UnityEngine;

public class AnimationPlay : MonoBehaviour
{
    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            animator.SetTrigger("Hit");
        }
    }
}
