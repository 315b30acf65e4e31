/*
 * Sets up one planet on the map from the global progress GameManager.key_stage, where planet idMap
 * covers stages idMap*10 to idMap*10+9. An unlocked planet gets an enabled collider, its select
 * sprite, its planet object and a progress label. A locked planet gets its lock sprite and has its
 * collider, planet object and boss marker turned off. A click plays the button sound and asks
 * selectMap to open that planet's stage window.
 */
using UnityEngine;

namespace Spine
{
    public class MapController : MonoBehaviour
    {
        public int idMap;
        public SelectMapController selectMap;
        public tk2dTextMesh textMeshStage;
        public GameObject Planet;
        public GameObject stBoss;
        /// <summary>
        /// Both arrays are indexed by idMap, so idMap must be 0 to 9.
        /// </summary>
        string[] nameSpriteLock = { "planet1_lock", "planet2_lock", "planet3_lock", "planet4_lock", "planet5_lock", "planet6_lock", "planet7_lock", "planet8_lock", "planet9_lock", "planet10_lock" };
        string[] nameSpriteSelect = { "planet1_select", "planet2_select", "planet3_select", "planet4_select", "planet5_select", "planet6_select", "planet7_select", "planet8_select", "planet9_select", "planet10_select" };
        private void Start()
        {
            if (GameManager.key_stage >= idMap * 10)
            {
                GetComponent<BoxCollider>().enabled = true;
                GetComponent<tk2dSprite>().SetSprite(nameSpriteSelect[idMap]);
                Planet.SetActive(true);
                // For example, with idMap 2 and key_stage 23 the label reads "3/10" and the boss
                // marker is hidden. At key_stage 30 or more it reads "10/10" and the marker is
                // shown.
                if (GameManager.key_stage < ((idMap + 1) * 10) && GameManager.key_stage >= idMap * 10)
                {
                    textMeshStage.text = (GameManager.key_stage - (idMap * 10)).ToString() + "/10";
                    stBoss.SetActive(false);
                }
                else
                {
                    textMeshStage.text = "10/10";
                    stBoss.SetActive(true);
                }
                // tk2d text meshes apply text changes when Commit is called.
                textMeshStage.Commit();
            }
            else
            {
                GetComponent<BoxCollider>().enabled = false;
                GetComponent<tk2dSprite>().SetSprite(nameSpriteLock[idMap]);
                Planet.SetActive(false);
                stBoss.SetActive(false);
            }
        }
        private void OnclickMap()
        {
            AudioController.Instance.SoundButtonAll();
            selectMap.ShowWindowStage(idMap);
        }
    }
}
