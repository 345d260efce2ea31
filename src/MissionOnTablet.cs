/*
 * Assigns a season-two mission to the tablet and opens it. The mission is added, the tablet
 * interaction fires after tabletShowDelayTime, and the mission menu opens half a second later.
 * With usePlayableDirector set, this runs automatically when the director stops; otherwise
 * ShowMissionOnTablet must be called directly.
 */
using System.Collections;
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Season2Missions;
using UnityEngine;
using UnityEngine.Playables;

public class MissionOnTablet : MonoBehaviour
{
    [SerializeField] private S2MissionName s2MissionToAssign;
    [SerializeField] private bool usePlayableDirector;
    [SerializeField] private PlayableDirector playableDirector;
    [SerializeField] private float tabletShowDelayTime = .5f; 

    private void Start()
    {
        if (usePlayableDirector)
        {
            playableDirector.stopped += OnStopPlayableDirector;
        }
    }

    private void OnStopPlayableDirector(PlayableDirector _playableDirector)
    {
        ShowMissionOnTablet();
    }

    public void ShowMissionOnTablet()
    {
        // The enum is passed as its integer value, so reordering S2MissionName changes which
        // mission is added.
        GameManager.Instance.missionInformationOnTablet.addSeason2SelectedMission((int) s2MissionToAssign);
        StartCoroutine(OpenMissionMenu());
    }

    private IEnumerator OpenMissionMenu()
    {
        yield return Yielding.Get(tabletShowDelayTime);
        GameManager.Instance.gameHud.tabletInteraction.OnClickInteraction();
        yield return Yielding.Get(.5f);
        GameManager.Instance.gameHud.tabletMenu.OpenMissionMenu();
    }
}
