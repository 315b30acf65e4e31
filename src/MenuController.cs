/*
 * Sets up the main menu by capping the frame rate at 60 and starting a platform sign-in whose
 * result is ignored. It shows the login dialog while GameManager.isLogin is 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
	public GameObject taptostart;

	public GameObject _dialogLogin;

	public GameObject btnLogin;

	private void Start()
	{
		Application.targetFrameRate = 60;
		Social.localUser.Authenticate(delegate(bool success)
		{
		});
		if (GameManager.isLogin == 0)
		{
			_dialogLogin.SetActive(value: true);
			return;
		}
		// An empty userID, as after a guest login, keeps the login button available.
		if (GameManager.userID == string.Empty)
		{
			btnLogin.SetActive(value: true);
		}
		else
		{
			btnLogin.SetActive(value: false);
		}
		_dialogLogin.SetActive(value: false);
	}

	private void ClickLoginOpen()
	{
		_dialogLogin.SetActive(value: true);
	}

	private void OnclickPlay()
	{
		AudioController.Instance.SoundButtonAll();
		SceneManager.LoadScene("LoadingShop");
	}
}
