/*
 * Removes the item 10 seconds after it spawns. From 7 seconds on it flickers every 0.5 seconds,
 * dimming to 60% alpha for 0.2 seconds, and its x stays within -12 to 18.
 */
using System.Collections;
using UnityEngine;

public class DestroyItemController : MonoBehaviour
{
	private void Start()
	{
		Object.Destroy(base.gameObject, 10f);
		Invoke("ItemSapMat", 7f);
	}

	private void ItemSapMat()
	{
		StartCoroutine(ItemNhapNhay());
		Invoke("ItemSapMat", 0.5f);
	}

	private IEnumerator ItemNhapNhay()
	{
		GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.6f);
		yield return new WaitForSeconds(0.2f);
		GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
	}

	private void Update()
	{
		base.transform.position = new Vector3(Mathf.Clamp(base.transform.position.x, -12f, 18f), base.transform.position.y, base.transform.position.z);
	}
}
