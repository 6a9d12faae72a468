/*
 * Lets a character interact with the nearest active Interactable it overlaps. Trigger enter and
 * exit keep a list of overlapped Interactables, Update picks the closest active one each frame and
 * raises hover end and start events when it changes, and Interact, bound to an input action,
 * invokes that target's onInteraction with this Interactor, or with nothing in reach drops any
 * item held in an Inventory on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Interactor : MonoBehaviour
{
    public Character character { get; private set; }

    /// <summary>
    /// List.Add keeps duplicates, so an object whose two colliders both overlap is listed twice and
    /// stays listed until both have exited.
    /// </summary>
    private List<Interactable> interactables = new List<Interactable>();
    private Interactable closest;

    private void Awake()
    {
        character = GetComponent<Character>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        var interactable = collision.GetComponent<Interactable>();

        if (interactable != null)
            interactables.Add(interactable);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        var interactable = collision.GetComponent<Interactable>();

        if (interactable != null)
            interactables.Remove(interactable);
    }

    private void Update()
    {
        float dist = float.MaxValue;
        Interactable newClosest = null;

        // Inactive ones, such as carried items, are skipped; with strict less-than, the first of
        // two equally distant candidates wins.
        foreach (var interactable in interactables.FindAll(x => x.active))
        {
            var newDist = Vector3.Distance(interactable.transform.position, transform.position);

            if (newDist < dist)
            {
                dist = newDist;
                newClosest = interactable;
            }
        }

        if (newClosest != closest)
        {
            // End fires on the old target before start on the new one; either may be null when
            // nothing was or is in reach.
            closest?.onHoverEnd.Invoke();
            newClosest?.onHoverStart.Invoke();

            closest = newClosest;
        }
    }

    public void Interact(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (closest != null)
            {
                Debug.Log("Interact");
                closest.onInteraction.Invoke(this);
            }
            else
            {
                var inventory = GetComponent<Inventory>();
                if (inventory != null)
                    inventory.PutDown();
            }
        }
    }
}
