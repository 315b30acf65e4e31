/*
 * Drives a pop-up that browses six purchasable packs and shows one at a time, selected by idPay.
 * The chosen pack is passed to InappController for purchase, and Restore also goes through
 * InappController. The board scales in on start; closing scales it back down and destroys the
 * object when the tween completes.
 */
using UnityEngine;
using DG.Tweening;
public class SystemPackController : MonoBehaviour {
	public GameObject board;
	public BoxCollider btnclose;
	public GameObject[] playerPack;
	public GameObject[] bonusPack;
	public tk2dSprite[] spritePage;
	public tk2dTextMesh textMeshPrice;
	public tk2dTextMesh textMeshtitle;
	public GameObject btnPay;
	int idPay;
	/// <summary>
	/// namePack and pricePack are read at idPay, so they and GameManager.packUnlock need an entry
	/// for each index from 0 to 5.
	/// </summary>
	string[] namePack = new string[]{"Starter Pack","Sniper Pack","Ninja Pack","Warrior Pack","Guitar Pack","Hammer Pack"};
	string[] pricePack = new string[]{"0.99$","4.99$","9.99$","14.99$","19.99$","24.99$"};
	void Start () {
		board.transform.localScale = new Vector3 (0.1f,0.1f,0.1f);
		board.transform.DOScale(Vector3.one,0.5f).SetEase(Ease.OutBack);
	}

	public void OnclickClose()
	{
        AudioController.Instance.SoundButtonAll();
        // Disabling the close collider stops a second click from starting another close tween
        // while this one runs.
        btnclose.enabled = false;
		board.transform.DOScale(new Vector3 (0.1f, 0.1f, 0.1f),0.5f).SetEase(Ease.InBack).OnComplete(Delete);
	}
	public void ShowPackIndex(int index)
	{
		idPay = index;
		checkPack ();
	}

	void OnclickNext()
	{
        AudioController.Instance.SoundButtonAll();
        idPay++;
		// Next and back wrap around the six packs: 5 goes to 0, and 0 goes to 5.
		if (idPay > 5) {
			idPay = 0;
		}
		checkPack ();
	}
	void OnclickBack()
	{
        AudioController.Instance.SoundButtonAll();
        idPay--;
		if (idPay < 0) {
			idPay = 5;
		}
		checkPack ();
	}
	void checkPack()
	{
		// The loop follows playerPack.Length, so bonusPack and spritePage must be at least as
		// long. The page sprite for idPay becomes btn-2, and all others become btn-1.
		for (int i = 0; i < playerPack.Length; i++) {
			if (i == idPay) {
				playerPack [i].SetActive (true);
				bonusPack [i].SetActive (true);
				spritePage [i].SetSprite ("btn-2");
			}else{
				playerPack [i].SetActive (false);
				bonusPack [i].SetActive (false);
				spritePage [i].SetSprite ("btn-1");
			}
		}
		textMeshtitle.text = namePack [idPay];
		textMeshtitle.Commit ();
		textMeshPrice.text = pricePack [idPay];
		textMeshPrice.Commit ();
		// A packUnlock value of 0 shows the pay button; any other value hides it.
		if (GameManager.packUnlock [idPay] == 0) {
			btnPay.SetActive (true);
		} else {
			btnPay.SetActive (false);
		}
	}

	void Delete()
	{
		Destroy (gameObject);
	}
	public void Restore()
	{
		InappController.RestorePurchases ();
	}
	public void OnclickPay()
	{
        AudioController.Instance.SoundButtonAll();
        switch (idPay) {
		case 0:
			InappController.Buy (InappController.pack_1);
			break;
		case 1:
			InappController.Buy (InappController.pack_2);
			break;
		case 2:
			InappController.Buy (InappController.pack_3);
			break;
		case 3:
			InappController.Buy (InappController.pack_4);
			break;
		case 4:
			InappController.Buy (InappController.pack_5);
			break;
		case 5:
			InappController.Buy (InappController.pack_6);
			break;
		}
		// The button is hidden as soon as the purchase is requested, without checking any result
		// here.
		btnPay.SetActive (false);
	}
}
