/*
 * Runs a two-step tap tutorial. The panel appears after a one-second delay, event 1 swaps the
 * first hand hint for the second, and event 2 then hides the tutorial and raises onTutorialDone.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.Events;

public class LibraryTutorial : MonoBehaviour 
{
    [SerializeField] private GameObject panel;
    [SerializeField] private GameObject firstHand;
    [SerializeField] private GameObject secondHand;
    private bool nextEventReady;
    public UnityEvent onTutorialDone;

    private IEnumerator Start()
    {
        yield return Yielding.Get(1f);
        panel.SetActive(true);
    }
    public void ResponseToEvent(int _eventIndex)
    {

        // Event 2 is ignored until event 1 has happened, and repeating event 1 has no further
        // effect.
        if (_eventIndex == 1 && !nextEventReady)
        {
            firstHand.SetActive(false);
            secondHand.SetActive(true);
            nextEventReady = true;
        }

        if (_eventIndex == 2 && nextEventReady)
        {
            gameObject.SetActive(false);
            onTutorialDone?.Invoke();
        }
    }
}
