/*
 * Drives the classmate automatically by casting two 2D line probes every frame and calling Slide
 * or Jump on Controller_Hamkelasi. The top probe takes priority: a hit there slides and skips the
 * bottom check, so an obstacle that crosses both lines never causes a jump. Nothing runs while
 * Controller_Health reports the classmate dead or while AI is off.
 */
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Character.Hamkelasi;
using UnityEngine;

public class Controller_AI : MonoBehaviour 
{
    public static Controller_AI Instance;

    public Transform TopStart;
    public Transform TopEnd;
    public Transform BottomStart;
    public Transform BottomEnd;
    public bool AI = true;
    public bool AiDebug = true;
    private RaycastHit2D TopEye;
    private RaycastHit2D BottomEye;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (Controller_Health.instance.Dead)
        {
            return;
        }

        if (!AI)
        {
            return;
        }

        Debug.DrawLine(TopStart.position, TopEnd.position, Color.red);
        TopEye = Physics2D.Linecast(TopStart.position, TopEnd.position);
        BottomEye = Physics2D.Linecast(BottomStart.position, BottomEnd.position);

        if (TopEye.collider != null)
        {
            Controller_Hamkelasi.Instance.Slide();
            return;
        }

        if (BottomEye.collider != null)
        {
            Controller_Hamkelasi.Instance.Jump();
        }
    }

    /// <summary>
    /// When AiDebug is set, both probe lines are drawn in the Scene view, including outside play
    /// mode.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (AiDebug)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(TopStart.position, TopEnd.position);
            Gizmos.DrawLine(BottomStart.position, BottomEnd.position);
        }
    }
}
