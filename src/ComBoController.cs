/*
 * Counts combo hits, pulses the counter and maps the count to a damage tier in
 * GameManager.numberDmgCombo. Each hit restarts a 3-second timer, and when it runs out the combo
 * is cleared and this object is hidden.
 */
using DG.Tweening;
using UnityEngine;

public class ComBoController : MonoBehaviour
{
	public tk2dTextMesh textMeshNumberCombo;

	public tk2dTextMesh textMeshIncreaseDmg;

	private int numberCombo;

	private bool isRun;

	public void ComBoIncrease()
	{
		numberCombo++;
		// isRun stops a new pulse from starting while one plays; EndRun clears it after the two
		// 0.2-second yoyo loops.
		if (!isRun)
		{
			textMeshNumberCombo.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.2f).SetEase(Ease.OutBounce).SetLoops(2, LoopType.Yoyo)
				.OnComplete(EndRun);
			isRun = true;
		}
		if (numberCombo > 10)
		{
			textMeshIncreaseDmg.gameObject.SetActive(value: true);
		}
		if (numberCombo >= 10)
		{
			SettextIncrease();
		}
		textMeshNumberCombo.text = numberCombo.ToString();
		textMeshNumberCombo.Commit();
		CancelInvoke("End");
		Invoke("End", 3f);
	}

	private void SettextIncrease()
	{
		// The tiers are 10–49 giving 1, 50–119 giving 2, 120–239 giving 3, and 240 or more giving
		// 4.
		if (numberCombo >= 10 && numberCombo < 50)
		{
			textMeshIncreaseDmg.text = "5%";
			GameManager.numberDmgCombo = 1;
		}
		else if (numberCombo < 120)
		{
			textMeshIncreaseDmg.text = "10%";
			GameManager.numberDmgCombo = 2;
		}
		else if (numberCombo < 240)
		{
			textMeshIncreaseDmg.text = "15%";
			GameManager.numberDmgCombo = 3;
		}
		else
		{
			textMeshIncreaseDmg.text = "20%";
			GameManager.numberDmgCombo = 4;
		}
		textMeshIncreaseDmg.Commit();
	}

	private void EndRun()
	{
		isRun = false;
	}

	private void End()
	{
		numberCombo = 0;
		GameManager.numberDmgCombo = 0;
		textMeshIncreaseDmg.gameObject.SetActive(value: false);
		base.gameObject.SetActive(value: false);
	}
}
