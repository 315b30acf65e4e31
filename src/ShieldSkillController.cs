/*
 * Picks the shield's Spine skin from the weapon level at index 6 and returns it to a looping idle
 * whenever any other animation completes. It also removes the object 15 seconds after Start.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using Vector3 = UnityEngine.Vector3;

public class ShieldSkillController : MonoBehaviour
{
    public SkeletonAnimation skeletonShield;
    public int team = 0;
    public string[] nameSkin = new string[] { "k1", "k2", "k3", "k4", "k5" };

    private void Start()
    {
        // Integer division by 5 maps levels 0–4 to "k1" and 5–9 to "k2", so the level must stay
        // below 25 to index the five names.
        int value = GameManager.levelWeapon[6] / 5;
        skeletonShield.initialSkinName = nameSkin[value];
        skeletonShield.Initialize(fullReset: true);
        skeletonShield.state.Complete += AnimComplete;
        Destroy(gameObject, 15);
    }

    void AnimComplete(TrackEntry entry)
    {
        if (skeletonShield.AnimationName != "idle")
        {
            skeletonShield.state.SetAnimation(0, "idle", true);
        }
    }
}
