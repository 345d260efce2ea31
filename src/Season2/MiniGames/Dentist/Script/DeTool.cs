/*
 * A dentist tool that follows the player's drag. Awake stores its starting scale. When canFlip is
 * set, Update applies flipRotation while the tool is in the lower half of the screen and
 * normalRotation otherwise. While backToUi is set, the tool eases toward DeGameStep's UI point and
 * shrinks. Once it comes within 0.1 units, it hides itself, sets DeGameStep.ToolIsBack so
 * DeToolbars accepts a new pick, and clears backToUi. Contact with a Player-tagged trigger plays
 * the particle and effectClip through DeLevelManager, and leaving stops both.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class DeTool : MonoBehaviour
    {
        public int toolIndex;
        public bool canFlip;
        private float halfScreen;
        [SerializeField] private Vector3 normalRotation;
        [SerializeField] private Vector3 flipRotation;
        private Camera mainCamera;
        public ParticleSystem particle;
        public bool backToUi;
        public Vector3 currentScale;
        public AudioClip effectClip;
        
        private void Awake()
        {
            currentScale = transform.localScale;
        }

        private void Start()
        {
            // Integer division happens before the float conversion, e.g. a height of 1081 gives
            // 540.
            halfScreen = Screen.height / 2;
            mainCamera = Camera.main;
        }

        private void Update()
        {
            if (canFlip)
            {
                // Screen y is measured from the bottom, so a value below halfScreen means the
                // lower half.
                if (mainCamera.WorldToScreenPoint(transform.position).y < halfScreen)
                {
                    transform.eulerAngles = flipRotation;
                }
                else
                {
                    transform.eulerAngles = normalRotation;
                }
            }
            if (backToUi)
            {
                transform.position = Vector3.Lerp(transform.position, DeGameStep.Instance.UiPositionInWorld,
                    Time.deltaTime * 4);
                // Each frame moves a fraction toward half the current scale, so the scale keeps
                // shrinking, e.g. 1 with Time.deltaTime*4 = 0.064 becomes 0.968.
                transform.localScale = Vector3.Lerp(transform.localScale, transform.localScale / 2,
                    Time.deltaTime * 4);
                // Vector2.Distance ignores z, so only the x/y gap to the UI point decides arrival.
                if (Vector2.Distance(transform.position, DeGameStep.Instance.UiPositionInWorld) < 0.1f)
                {
                    gameObject.SetActive(false);
                    DeGameStep.Instance.ToolIsBack = true;
                    backToUi = false;
                }
            }
        }
        private void OnTriggerEnter2D(Collider2D _other)
        {
            if (_other.transform.CompareTag("Player"))
            {
                particle.Play();
                // DeLevelManager skips restarting the clip if it is already the current one.
                DeLevelManager.instance.PlaySound(effectClip);
            }
        }
        private void OnTriggerExit2D(Collider2D _other)
        {
            if (_other.transform.CompareTag("Player"))
            {
                particle.Stop();
                DeLevelManager.instance.StopSound();
            }
        }
    }
}
