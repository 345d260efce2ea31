/*
 * Scene helpers for the table-moving cutscene, called from outside. SetCharactersParent puts the
 * player and the pushing characters under parent so they move with it. The two coroutines hide a
 * swap of character objects behind the HUD fade screen, waiting half a second after fading in
 * before making the swap.
 */
using System.Collections;
using System.Collections.Generic;
using ZalvaFen.Character;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.Playables;

namespace Season2.StadiumSaloon.Script
{
    public class TableAnimation : MonoBehaviour
    {
        public Transform parent;
        public Transform[] characterForPush;
        public ContactPersonInteraction[] personInteractions;
        public GameObject[] characterToDisable;
        public GameObject[] characterToEnable;
        public Animator animator;

        public Transform directionToPush;
        public GameObject characterBeforeTableMovement;
        public GameObject characterAfterTableMovement;
        
        public PlayableDirector playableDirector;

        public void SetCharactersParent()
        {
            Season2Player.Instance.transform.SetParent(parent);
            
            // Reparenting keeps each child's world position, and from then on each one moves with
            // parent.
            for (var i = 0; i < characterForPush.Length; i++)
            {
                characterForPush[i].SetParent(parent);
            }
        }

        public void ChangeMohammadPosition() => StartCoroutine(Change());

        private IEnumerator Change()
        {
            GameManager.Instance.gameHud.fadeScreen.FadeIn();
            // The animator stays disabled after this, since nothing here turns it back on.
            animator.enabled = false;
            yield return Yielding.Get(.5f);
            for (var i = 0; i < characterToDisable.Length; i++)
            {
                // Objects are paired by index, so characterToEnable must have at least as many
                // entries as characterToDisable.
                characterToDisable[i].SetActive(false);
                characterToEnable[i].SetActive(true);
            }

            GameManager.Instance.gameHud.fadeScreen.FadeOut();
            // Leaves the game in cutscene status; this coroutine never sets it back.
            GameStatusData.Instance.responseGameStatus(GameStatus.InCutScene, 0);
        }

        public void SwitchCharacters() => StartCoroutine(Fade());

        private IEnumerator Fade()
        {
            GameManager.Instance.gameHud.fadeScreen.FadeIn();
            yield return Yielding.Get(.5f);
            // The swap happens half a second into the fade, and the fade-out starts half a second
            // later.
            characterBeforeTableMovement.SetActive(false);
            characterAfterTableMovement.SetActive(true);
            yield return Yielding.Get(.5f);
            GameManager.Instance.gameHud.fadeScreen.FadeOut();
        }
    }
}
