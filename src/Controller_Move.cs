/*
 * Moves the classmate right at runSpeed units per second in Update, pausing while gameplay is not
 * playing or the classmate is dead.
 */
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager;
using UnityEngine;

public class Controller_Move : MonoBehaviour 
{
    public float runSpeed;
    public float runSpeed1;
    public float jumpPower;
    public Animator animator;
    public string state = "Run";

    private static readonly int Speed = Animator.StringToHash("Speed");

    private void Start()
    {
        // Animation speed is set once, as runSpeed divided by 45, so a runSpeed of 9 gives 0.2.
        // Later runSpeed increases do not change it.
        animator.SetFloat(Speed, runSpeed / 45f);
    }

    private void Update()
    {
        if (!Manager_Gameplay.Instance.Playing)
        {
            return;
        }

        if (Controller_Health.instance.Dead)
        {
            return;
        }

        transform.Translate(runSpeed * Time.deltaTime * Vector2.right);
    }
}  
