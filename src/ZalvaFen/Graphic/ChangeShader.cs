/*
 * Swaps the shader on this object's mesh or sprite renderer by name. The swap happens once a frame
 * after startup, or when a season-two mission event names a chosen mission. Awake loads the
 * mission asset, OnEnable and OnDisable hook and unhook its refresh event, and Start runs the
 * load-time swap. Each swap writes to sharedMaterial, so every renderer that uses that material
 * also gets the new shader.
 */
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.Graphic
{
    public class ChangeShader : MonoBehaviour
    {
        public Scene.Season season;
        /// <summary>
        /// Chooses which renderer is used: true for the MeshRenderer, false for the SpriteRenderer.
        /// If the chosen renderer is left unassigned, it is fetched from this object on first use.
        /// </summary>
        public bool hasMeshRenderer;
        public bool changeOnLoad;

        [SerializeField] private string newShaderOnEnable;


        public bool changeByMission;
        /// <summary>
        /// Parallel to newShadersOnEnable: shader i there is applied when mission i here is done.
        /// Both arrays must be in the same order, with at least as many shaders as missions.
        /// </summary>
        [SerializeField] private Season2Missions.S2MissionName[] s2MissionNames;
        [SerializeField] private string[] newShadersOnEnable;


        [Space] public bool changeOnAction;

        [SerializeField] private Season2Missions.S2MissionName s2MissionName;
        [SerializeField] private string newShaderOnAction;


        public MeshRenderer meshRenderer;
        public SpriteRenderer spriteRenderer;

        private Season2Missions missionsSource;
        private const string MissionPath = "Mission/S2MissionItems";

        private void Awake()
        {
            missionsSource = Resources.Load<Season2Missions>(MissionPath);
        }

        private void OnEnable()
        {
            // missionsSource is already set here because Awake runs before OnEnable on the same
            // component.
            missionsSource.refresh += ChangeShaderOnAction;
        }

        private System.Collections.IEnumerator Start()
        {
            // Skipping one frame puts the load-time swap after every Start call of the first
            // frame.
            yield return null;
            ChangeShaderOnLoad();
        }

        private void OnDisable()
        {
            missionsSource.refresh -= ChangeShaderOnAction;
        }


        private void ChangeShaderOnLoad()
        {
            if (changeOnLoad)
            {
                if (!changeByMission)
                {
                    if (hasMeshRenderer)
                    {
                        if (meshRenderer == null)
                            meshRenderer = GetComponent<MeshRenderer>();
                        meshRenderer.sharedMaterial.shader = Shader.Find(newShaderOnEnable);
                    }
                    else
                    {
                        if (spriteRenderer == null)
                            spriteRenderer = GetComponent<SpriteRenderer>();
                        spriteRenderer.sharedMaterial.shader = Shader.Find(newShaderOnEnable);
                    }
                }
                else
                {
                    if (hasMeshRenderer)
                    {
                        if (meshRenderer == null)
                            meshRenderer = GetComponent<MeshRenderer>();
                        // Later entries win: if missions 0 and 2 are both done, shader 2 is set
                        // last and stays. If none is done, the shader is left unchanged.
                        for (int i = 0; i < s2MissionNames.Length; i++)
                        {
                            if (missionsSource.s2Mission[(int) s2MissionNames[i]].infoForMission.missionIsDone)
                                meshRenderer.sharedMaterial.shader = Shader.Find(newShadersOnEnable[i]);
                        }
                    }
                    else
                    {
                        if (spriteRenderer == null)
                            spriteRenderer = GetComponent<SpriteRenderer>();

                        for (int i = 0; i < s2MissionNames.Length; i++)
                        {
                            if (missionsSource.s2Mission[(int) s2MissionNames[i]].infoForMission.missionIsDone)
                                spriteRenderer.sharedMaterial.shader = Shader.Find(newShadersOnEnable[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handler for the refresh event. It acts only when changeOnAction is set and the event
        /// names s2MissionName, and then applies newShaderOnAction without checking whether the
        /// mission is done.
        /// </summary>
        private void ChangeShaderOnAction(Season2Missions.S2MissionName mission)
        {
            if (changeOnAction && mission == s2MissionName)
            {
                if (hasMeshRenderer)
                {
                    if (meshRenderer == null)
                        meshRenderer = GetComponent<MeshRenderer>();
                    meshRenderer.sharedMaterial.shader = Shader.Find(newShaderOnAction);
                }
                else
                {
                    if (spriteRenderer == null)
                        spriteRenderer = GetComponent<SpriteRenderer>();
                    spriteRenderer.sharedMaterial.shader = Shader.Find(newShaderOnAction);
                }
            }
        }
    }
}
