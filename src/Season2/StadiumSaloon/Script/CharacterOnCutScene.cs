/*
 * Shows a character under cover of a fade: it plays FadeIn, waits timeToEnableCharacter seconds,
 * activates the fade object and the character, waits timeToFade seconds, then plays FadeOut. The
 * animator needs states with those two names.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;

namespace Season2.StadiumSaloon.Script
{
    public class CharacterOnCutScene : MonoBehaviour
    {
        public GameObject character;
        public float timeToEnableCharacter;
        public GameObject fadeGameObject;
        public Animator fading;
        public float timeToFade;

        public void ShowCharacterInTime()
        {
            StartCoroutine(Fade());
        }

        private IEnumerator Fade()
        {
            fading.Play("FadeIn");
            yield return Yielding.Get(timeToEnableCharacter);
            fadeGameObject.SetActive(true);
            character.SetActive(true);
            yield return Yielding.Get(timeToFade);
            fading.Play("FadeOut");
        }
    }
}
