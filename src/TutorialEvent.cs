/*
 * Invokes its UnityEvent when a mouse press or touch on this object's collider is released.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialEvent : MonoBehaviour 
{
    public UnityEvent unityEvent;

    private void OnMouseUp()
    {
        unityEvent.Invoke();
    }
}
