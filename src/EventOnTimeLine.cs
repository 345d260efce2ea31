/*
 * Raises one inspector-set UnityEvent whenever this object is enabled and another whenever it is
 * disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventOnTimeLine : MonoBehaviour 
{
    [SerializeField] private UnityEvent eventOnEnable;
    [SerializeField] private UnityEvent eventOnDisable;

    private void OnEnable()
    {
        eventOnEnable?.Invoke();
    }

    private void OnDisable()
    {
        eventOnDisable?.Invoke();
    }
}
