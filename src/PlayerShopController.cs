/*
 * Plays a Spine attack animation in the shop and spawns bullet1 copies when the animation fires
 * its "attack" event. Each enable resets count and starts "attack1". Spine's Complete callback
 * then switches to "idle", except type 8, which picks "attack1" again for a few more completions.
 * Types 8 to 13 each pick a bullet pattern: single shots with different offsets, a five-pellet
 * spread, or a laser with no force applied.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class PlayerShopController : MonoBehaviour
{
    private SkeletonAnimation skeleton1;
    public int type;
    private int count;

    public GameObject bullet1;

    private void Awake()
    {
        skeleton1 = GetComponent<SkeletonAnimation>();
    }
    private void Start()
    {
        // Subscribing in Start rather than OnEnable keeps one subscription per component even when
        // the object is enabled many times.
        skeleton1.state.Complete += AnimationComplete;
        skeleton1.state.Event += ActiveSkill;
    }
    private void OnEnable()
    {
        count = 0;
        Attack();
    }
    void AnimationComplete(TrackEntry entry)
    {
        if (type != 8)
        {
            skeleton1.AnimationName = "idle";
        }
        else
        {
            // Type 8 choice: completions with count 0, 1, 2 and 3 select "attack1", and from count
            // 4 on they select "idle".
            if (count <= 3)
            {
                skeleton1.AnimationName = "attack1";
            }
            else
            {
                skeleton1.AnimationName = "idle";
            }
            count++;
        }


    }
    void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        // Any Spine event whose string form is not "attack" is ignored.
        if (e.ToString() == "attack")
        {
            if (type == 8) //ak
            {
                ShowBulletPistol(new Vector3(1f, 1.4f, 0));
            }
            else if (type == 9) //pistol
            {
                ShowBulletPistol(new Vector3(1.2f, 1.2f, 0));
            }
            else if (type == 10) // shot gun
            {
                ShowBulletShotGun();
            }
            else if (type == 11) // pii super
            {
                ShowBulletPistol(new Vector3(1.5f, 1.05f, 0));
            }
            else if (type == 12) // laze
            {
                ShowbulletLaze();
            }else if(type == 13) // RO
            {
                ShowBulletRM(new Vector3(1.4f, 1.18f, 0));
            }
        }
    }

    public void Attack()
    {

        skeleton1 = GetComponent<SkeletonAnimation>();
        if (skeleton1.gameObject.activeSelf)
        {
            if (skeleton1.valid)
            {
                skeleton1.AnimationName = "attack1";
            }
        }
    }
    private void SetAnim(string nameAnim, bool loop)
    {
        // Only track 0 is set, and only when the requested name differs from the current one.
        if (skeleton1.AnimationName != nameAnim)
        {
            skeleton1.state.SetAnimation(0, nameAnim, loop);
        }
    }

    private void ShowBulletPistol(Vector3 pos)
    {
        var go = Instantiate(bullet1, this.transform.position + pos, Quaternion.identity);
        // The force is applied once at spawn. The x scale of -1 mirrors the bullet; ShowBulletRM
        // keeps the prefab's own scale.
        go.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);
        go.transform.localScale = new Vector3(-1, 1, 1);
    }
    private void ShowBulletRM(Vector3 pos)
    {
        var go = Instantiate(bullet1, this.transform.position + pos, Quaternion.identity);
        go.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);
    }
    private void ShowbulletLaze()
    {
        // No force is added here, so the laser moves only if the prefab itself moves it.
        Instantiate(bullet1, this.transform.position + new Vector3(1f, .95f, 0), Quaternion.identity);
    }
    private void ShowBulletShotGun()
    {
        // Five pellets spread symmetrically: the center one at force 600, ±0.05 slope at 550, and
        // ±0.10 slope at 500.
        LoadBullet(new Vector2(1f, 0), 600f);
        LoadBullet(new Vector2(1f, .05f), 550f);
        LoadBullet(new Vector2(1f, -.05f), 550f);
        LoadBullet(new Vector2(1f, .10f), 500f);
        LoadBullet(new Vector2(1f, -.10f), 500f);
    }
    void LoadBullet(Vector2 dir, float force)
    {
        // The pellet is rotated to match its path; for example, dir (1, 0.10) gives atan2 of about
        // 5.7 degrees. Dir is not normalized, so that pellet's force vector has length of about
        // 502.5 rather than 500.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        var go = Instantiate(bullet1, this.transform.position + new Vector3(1.4f, 1.4f, 0), Quaternion.Euler(new Vector3(0, 0, angle)));
        go.GetComponent<Rigidbody2D>().AddForce(dir * force);
        go.transform.localScale = new Vector3(-1, 1, 1);
    }
}
