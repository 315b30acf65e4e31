/*
 * Drives a Spine-animated skill effect that damages targets on the animation's attack event, on
 * trigger contact for type 5, or at once in Start for type 9. It removes itself when the animation
 * reports Complete. In arena mode, targets are PlayerArena entries on a different team from
 * _parent, and removal goes through Photon by the owner. Otherwise, targets are
 * GameManager.AllEnemy entries and the object is destroyed locally. isR decides which side of the
 * effect can be hit.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class CompleteAnim : Photon.MonoBehaviour, IPunObservable
{
	public int type;

	public SkeletonAnimation skeleton;

	public bool isR;

	public int damage;

	private float distance;

	public GameObject _parent;

	private void Start()
	{
		skeleton.state.Complete += CompleteAnimation;
		skeleton.state.Event += ActiveSkill;
		if (type == 9)
		{
			KillAllEnemy();
		}
	}

	private void KillAllEnemy()
	{
		// Type 9 hits every enemy within 2 units on x on either side, with no direction check.
		for (int i = 0; i < GameManager.AllEnemy.Count; i++)
		{
			distance = Mathf.Abs(base.transform.position.x - GameManager.AllEnemy[i].transform.position.x);
			if (distance < 2f)
			{
				GameManager.AllEnemy[i].GetComponent<EnemyController>().Hit_Player(damage, 0, isDame: false, isDamePlayer: true);
			}
		}
	}

	private void CompleteAnimation(TrackEntry entry)
	{
		if (GameManager.isArena && photonView != null)
		{
			// Non-owners do nothing here, so their copy goes away only when the owner's network
			// destroy reaches them.
			if (photonView.isMine)
			{
				PhotonNetwork.Destroy(base.gameObject);
			}
		}
		else
		{
			Object.Destroy(base.gameObject);
		}
	}

	private void ActiveSkill(TrackEntry entry, Spine.Event e)
	{
		if (e.data.name == "attack")
		{
			HitEnemy(6f);
		}
	}

	/// <summary>
	/// The distance check is strict. When isR is false, targets strictly left of the effect are
	/// hit; when it is true, targets at or right of it are hit. Example: with the effect at x 4 and
	/// range 6, isR false hits a target at x 0 but not one at x 4.
	/// </summary>
	private void HitEnemy(float distanceCanAttack)
	{
		if (GameManager.isArena)
		{
			for (int i = 0; i < ArenaController.listPlayerArena.Count; i++)
			{
				if (!ArenaController.listPlayerArena[i])
				{
					continue;
				}
				distance = Mathf.Abs(base.transform.position.x - ArenaController.listPlayerArena[i].transform.position.x);
				if (distance < distanceCanAttack && ArenaController.listPlayerArena[i].transform.position.x < base.transform.position.x && !isR)
				{
					if (_parent != null && _parent.GetComponent<PlayerArena>().team != ArenaController.listPlayerArena[i].team)
					{
						ArenaController.listPlayerArena[i].HitPlayerPVP(damage, _parent);
					}
				}
				else if (distance < distanceCanAttack && ArenaController.listPlayerArena[i].transform.position.x >= base.transform.position.x && isR && _parent != null && _parent.GetComponent<PlayerArena>().team != ArenaController.listPlayerArena[i].team)
				{
					ArenaController.listPlayerArena[i].HitPlayerPVP(damage, _parent);
				}
			}
			return;
		}
		for (int j = 0; j < GameManager.AllEnemy.Count; j++)
		{
			if (GameManager.AllEnemy[j])
			{
				distance = Mathf.Abs(base.transform.position.x - GameManager.AllEnemy[j].transform.position.x);
				if (distance < distanceCanAttack && GameManager.AllEnemy[j].transform.position.x < base.transform.position.x && !isR)
				{
					GameManager.AllEnemy[j].GetComponent<EnemyController>().Hit_Player(damage, 0, isDame: true, isDamePlayer: false);
				}
				else if (distance < distanceCanAttack && GameManager.AllEnemy[j].transform.position.x >= base.transform.position.x && isR)
				{
					GameManager.AllEnemy[j].GetComponent<EnemyController>().Hit_Player(damage, 0, isDame: true, isDamePlayer: false);
				}
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (GameManager.isArena)
		{
			// Skips the caster itself and its team mates, and no hit happens while _parent is
			// unset.
			if (type == 5 && other.gameObject.CompareTag("Player") && other.gameObject != _parent && _parent != null && _parent.GetComponent<PlayerArena>().team != other.gameObject.GetComponent<PlayerArena>().team)
			{
				other.gameObject.GetComponentInParent<PlayerArena>().HitPlayerPVP(damage, _parent);
			}
		}
		else if (type == 5 && other.gameObject.CompareTag("Enemy"))
		{
			other.gameObject.GetComponentInParent<EnemyController>().Hit_Player(damage, 2, isDame: false, isDamePlayer: true);
		}
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo infor)
	{
	}
}
