/*
 * Tracks the classmate's health and handles its death and respawn. Each Hit takes 20, so five hits
 * from 100 kill. Kill hides and freezes the body, stops firing and counts a kill on the HUD. Born
 * then waits 2 seconds and places the classmate 40 units ahead of and 2 units above the player,
 * with full health. Dead is read by the AI and movement scripts so they pause during this wait.
 */
using System.Collections;
using ZalvaFen.Managers;
using Season1.MiniGames.Obnezo2Runner.Scripts.Character.Player;
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager;
using UnityEngine;

public class Controller_Health : MonoBehaviour 
{
    public static Controller_Health instance;

    [Range(0,100)] public int health = 100;
    public GameObject DeadParticle;
    public Collider2D col;
    public Rigidbody2D rig;
    public Renderer rend;
    public Controller_Move controllerMove;
    public Controller_Gun controllerGun;
    private const float DelayForBorn = 2f;
    private const float DelayForEffect = 2f;

    public bool Dead { get; set; }

    private void Awake()
    {
        instance = this;
    }

    public void Hit()
    {
        health -= 20;
        HealthCheck();
    }

    private void HealthCheck()
    {
        if (health <= 0)
        {
            Kill();
        }
    }

    private void Kill()
    {
        // Ignores a second Kill while already dead, so each death is counted and respawned only
        // once.
        if (Dead)
        {
            return;
        }

        Dead = true;
        health = 0;
        col.enabled = false;
        // Zero gravity plus a sleeping body keeps the hidden classmate from falling while it waits
        // to respawn.
        rig.gravityScale = 0;
        rig.Sleep();
        rend.enabled = false;
        controllerGun.AllowFire = false;
        Manager_HUD.Instance.EnemyKills++;
        Manager_HUD.Instance.MedalKill.Play("Medal_Enter");

        StartCoroutine(Born());
    }

    private IEnumerator Born()
    {
        yield return Yielding.Get(DelayForBorn);
        var playerPosition = Controller_Player.instance.GetMahdiarPosition();
        playerPosition.y += 2f;
        playerPosition.x += 40f;
        transform.position = playerPosition;
        col.enabled = true;
        rig.WakeUp();
        rig.gravityScale = 5;
        rend.enabled = true;
        health = 100;
        Dead = false;
        // Speed grows by 0.2 per respawn only while the player is faster, so the classmate
        // gradually closes the gap.
        if (Controller_Player.instance.runSpeed>controllerMove.runSpeed)
        {
            controllerMove.runSpeed += 0.2f;
        }
        controllerGun.AllowFire = true;
        Controller_Player.instance.Animator_SetState("Run");
    }

    /// <summary>
    /// Starts a coroutine that forces the renderer back on after DelayForEffect seconds.
    /// </summary>
    public void StartBurnEffect()
    {
        StartCoroutine(DisableBornEffect());
    }

    private void BornEffect()
    {
        rend.enabled = !rend.enabled;
    }

    public IEnumerator DisableBornEffect()
    {
        yield return Yielding.Get(DelayForEffect);
        rend.enabled = true;
    }
}
