/*
 * Builds the endless runner track. Each call to InstantiateNextBackground spawns the next
 * foreground tile. Every eighth call instead spawns a black spacer, which also advances which
 * foreground and background set is in use. Each call then scatters pooled items and enemy items
 * along the tile. ChangeBackground later shows the background picked here, and a repeating timer
 * raises how many item pairs each tile gets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Manager.Environment
{
    public class Manager_Background : MonoBehaviour
    {
        public static Manager_Background Instance;

        [SerializeField] private int SelectedBackground;
        [SerializeField] private List<GameObject> Background;
        [SerializeField] private List<GameObject> Forground;
        [SerializeField] private GameObject ForgroundPrefab;
        [SerializeField] private GameObject BackgroundBlack;
        [SerializeField] private int BackgroundCount;

        [Range(0, 10)]
        [SerializeField]
        private int BackgroundItemCount = 2;            //Max Is 3
        public Vector3 NextBackgroundPosition;
        private Vector3 newBackgroundPosition;


        void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
        
            // Overwrites any inspector value, so the run always starts with the first foreground.
            ForgroundPrefab = Forground[0]; //Default Is 0
            // The first call comes after 5 s, then one every 20 s. With the default of 2, the
            // count reaches its cap of 3 at the 5 s call.
            InvokeRepeating("AddBackgroundItemCount", 5f, 20f);
        }

        public void ChangeBackground()
        {
            for (int i = 0; i < Background.Count; i++)
            {
                Background[i].SetActive(false);
            }
            Background[SelectedBackground].SetActive(true);
        }

        public void InstantiateNextBackground(Vector3 newBgPosition)
        {
            Transform newBackground;

            // When 8, 16, 24 and so on tiles have been spawned, the next one is a spacer. The
            // first call, at zero, is excluded by the greater-than-zero check.
            if (BackgroundCount > 0 && BackgroundCount % 8 == 0)        //Add Space After 8th Background
            {
                // Steps through 0 to 4 in order, then picks at random among 0 to 3, because the
                // int upper bound is exclusive. Forground and Background therefore need at least
                // five entries.
                if (SelectedBackground < 4)
                {
                    SelectedBackground++;
                }
                else
                {
                    SelectedBackground = Random.Range(0, 4);
                }

                ForgroundPrefab = Forground[SelectedBackground];
                newBackground = Instantiate(BackgroundBlack, newBgPosition, Quaternion.identity).transform;
                newBackground.gameObject.SetActive(true);
            }
            else
            {
                newBackground = Instantiate(ForgroundPrefab, newBgPosition, Quaternion.identity).transform;
            }

            newBackground.name = "FrontBackground";

            newBackgroundPosition = newBackground.position;
            // Each pass offsets x by up to 20 either way from the previous item's x, so items
            // drift as a random walk. For example, a tile at x 100 puts the first pair in 80 to
            // 120, say at 110, and the second pair in 90 to 130.
            for (int i = 0; i < BackgroundItemCount; i++)
            {
                newBackgroundPosition.x = Random.Range(newBackgroundPosition.x - 20, newBackgroundPosition.x + 20);
                AddItem(newBackgroundPosition);
                AddEnemyItem(newBackgroundPosition);
            }
            BackgroundCount++;
        }

        private void AddItem(Vector3 itemPosition)
        {
            itemPosition.y = -6;
            GameObject item = ObjectPooling.instance.GetPooledObject("Item");
            if (item != null)
            {
                item.transform.position = itemPosition;
                item.transform.rotation = Quaternion.identity;
                item.SetActive(true);
            }
        }

        private void AddEnemyItem(Vector3 itemPosition)
        {
            itemPosition.y = -6;
            GameObject item = ObjectPooling.instance.GetPooledObject("EnemyItem");
            if (item != null)
            {
                item.transform.position = itemPosition;
                item.transform.rotation = Quaternion.identity;
                item.SetActive(true);
            }
        }

        private void AddBackgroundItemCount()
        {
            if (BackgroundItemCount < 3)
                BackgroundItemCount++;
        }
    }
}
