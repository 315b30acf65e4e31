/*
 * Animates a dropped pickup: it bounces on platforms, then type 0 jumps to and chases the player
 * while other types turn on Eff. Start schedules completeWay2 after 4.5 seconds, which switches on
 * chasing even if the bounces never finish. completeWay does the same once the jump tween ends.
 * Update always keeps x within -12 to 18.
 */
using DG.Tweening;
using UnityEngine;

public class CoinDrop : MonoBehaviour
{
	public int type;

	private bool isComplete;

	private int count;

	private GameObject _Player;

	public GameObject Eff;

	public int numberCoin;

	private float numberscale;

	private int random;

	private void Start()
	{
		_Player = GameObject.FindGameObjectWithTag("Player");
		Invoke("completeWay2", 4.5f);
		// Larger coin values give larger type 0 pickups; for example, numberCoin 100 gives scale
		// 0.7 + 0.1 = 0.8.
		numberscale = 0.7f + 0.001f * numberCoin;
		if (type == 0)
		{
			base.transform.localScale = new Vector3(numberscale, numberscale, numberscale);
		}
		// The integer Range excludes its max, so this is 0 or 1, and it picks the same bounce side
		// for every bounce.
		random = Random.Range(0, 2);
	}

	private void Update()
	{
		if (type == 0)
		{
			if (isComplete)
			{
				base.transform.position = Vector3.MoveTowards(base.transform.position, _Player.transform.position + new Vector3(0f, Random.Range(0.3f, 0.6f)), 8f * Time.deltaTime);
			}
		}
		else if (GameManager.isStop)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, _Player.transform.position + new Vector3(0f, Random.Range(0.3f, 0.6f)), 8f * Time.deltaTime);
		}
		base.transform.position = new Vector3(Mathf.Clamp(base.transform.position.x, -12f, 18f), base.transform.position.y, base.transform.position.z);
	}

	private void OnCollisionEnter2D(Collision2D target)
	{
		// A bounce only counts when the box cast finds a platform under the coin, so the else
		// branch runs on any collision after three grounded bounces.
		if (count < 3)
		{
			if (target.gameObject.CompareTag("Platform"))
			{
				base.transform.parent = target.transform;
				if (Physics2D.BoxCast(base.transform.position, new Vector2(0.3f, 0.1f), 0f, Vector2.down, 0.3f, 1 << LayerMask.NameToLayer("Platform")).collider)
				{
					if (random == 0)
					{
						GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(0.1f, 0.35f), 1f) * Random.Range(240, 280));
					}
					else
					{
						GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.35f, -0.1f), 1f) * Random.Range(240, 280));
					}
					count++;
				}
			}
		}
		else
		{
			GetComponent<BoxCollider2D>().isTrigger = true;
			GetComponent<Rigidbody2D>().gravityScale = 0f;
			if (type == 0)
			{
				// The target is the player position at this moment, so completeWay then lets
				// Update chase the moving player.
				base.transform.DOJump(_Player.transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0f, 0.7f), 0f), 5f, 1, Random.Range(0.8f, 2f)).SetEase(Ease.Linear).OnComplete(completeWay);
			}
			else
			{
				Eff.SetActive(value: true);
			}
		}
	}

	private void completeWay2()
	{
		GetComponent<BoxCollider2D>().isTrigger = true;
		isComplete = true;
	}

	private void completeWay()
	{
		isComplete = true;
	}
}
