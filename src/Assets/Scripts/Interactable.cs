/*
 * Carries the hover and interaction events an Interactor raises on it, plus the flag deciding
 * whether it can be targeted.
 */
using UnityEngine;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    public UnityEvent onHoverStart, onHoverEnd;
    public UnityEvent<Interactor> onInteraction;

    public bool active = true;
}
