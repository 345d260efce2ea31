/*
 * Records through PlayerPrefsManager that the season at the given index has ended.
 */
using ZalvaFen.Managers;
using UnityEngine;

public class EndSeason : MonoBehaviour 
{
	public void SetSeasonEndIndex(int _index)
	{
		PlayerPrefsManager.SetSeasonEndStatus(_index, true);
	}
}
