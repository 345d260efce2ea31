/*
 * Runs two timed loops for the classmate: a distance check that can report a loss, and optional
 * firing from the object pool. Both loops start 5 seconds after Start and do nothing unless
 * Manager_Gameplay is playing.
 */
using ZalvaFen.Managers;
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager;
using UnityEngine;

public class Controller_Gun : MonoBehaviour 
{
    public Transform ProjectileFirePosition;

    public GameObject Projectile;

    public bool AllowFire = true;

    [Range(-1,60)]
    public int FireLoopInterval = -1;

    private void Start()
    {
        InvokeRepeating(nameof(LoseByDistance), 5, 10f);
        if (FireLoopInterval > 0)
        {
            // The integer overload of Random.Range excludes its upper bound and is drawn only
            // once, so a FireLoopInterval of 4 fixes the repeat at 4, 5 or 6 seconds for the whole
            // session. A value of 0 or -1 never starts the loop.
            InvokeRepeating(nameof(Fire), 5, Random.Range(FireLoopInterval,FireLoopInterval+3));
        }
    }

    private void Fire()
    {
        if (!Manager_Gameplay.Instance.Playing)
        {
            return;
        }

        // Fires only when DistanceBetweenPlayerAndEnemy is -28 or lower; at -20 it returns without
        // shooting.
        if (Manager_Gameplay.Instance.DistanceBetweenPlayerAndEnemy>-28f)
        {
            return;
        }

        if (AllowFire)
        {
            AddProjectile(ProjectileFirePosition);
        }
    }

    private void LoseByDistance()
    {
        if (!Manager_Gameplay.Instance.Playing)
        {
            return;
        }

        // The loss popup is requested only at a distance of -60 or lower, and this check runs
        // every 10 seconds.
        if (Manager_Gameplay.Instance.DistanceBetweenPlayerAndEnemy > -60)
        {
            return;
        }
        GameStatusData.Instance.responseGameStatus(GameStatus.LoosPopup,0);
    }

    private void AddProjectile(Transform itemPosition)
    {
        var projectile = ObjectPooling.instance.GetPooledObject("EnemyProjectile");
        // Position and rotation are set before activation because a pooled object keeps whatever
        // transform it had when it was last used.
        projectile.transform.position = itemPosition.position;
        projectile.transform.rotation = Quaternion.identity;
        projectile.SetActive(true);
    }
}
