/*
 * Handles the login panel, offering Facebook, platform (Social) or guest login; the first two also
 * restore saved progress from an ES2 web save server. A successful social login puts the account
 * id in _myFile, which names the server file. GetDataSequence then lists the server files and runs
 * LoadSequence only if that name exists. LoadSequence downloads each saved field by tag, one after
 * another, writing it straight into GameManager statics, and then pads older array layouts to
 * their current sizes. Any download error goes to LoadFailed, which resets _myFile and the login
 * state.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LoginSocial : MonoBehaviour
{
	public static bool isLogin;

	private string[] FileNameServer;

	public static string _myFile = "Default";

	public GameObject _loadingLogin;

	public void LoginWithFB()
	{
		CheckData();
	}

	public void LoginWithGG()
	{
		CheckDataGG();
	}

	/// <summary>
	/// The _typeLogin codes here are 0 for Facebook, 1 for platform and 2 for guest; a guest keeps
	/// local data and no userID is set.
	/// </summary>
	public void LoginWithGuest()
	{
		GameManager.isLogin = 1;
		GameManager._typeLogin = 2;
		base.gameObject.SetActive(value: false);
	}

	public void CheckData()
	{
		// Requests read permissions; AuthCallback runs when the Facebook dialog returns.
		FB.LogInWithReadPermissions(new List<string>
		{
			"public_profile",
			"email",
			"user_friends"
		}, AuthCallback);
	}

	public void CheckDataGG()
	{
		Social.localUser.Authenticate(delegate(bool success)
		{
			if (success)
			{
				// The platform user id becomes the server file name, so each account maps to one
				// save file.
				_myFile = Social.localUser.id;
				GameManager.userID = _myFile;
				GameManager.isLogin = 1;
				GameManager._typeLogin = 1;
				// The loading overlay stays up until GetDataSequence, LoadSequence or LoadFailed
				// hides it.
				_loadingLogin.SetActive(value: true);
				StartCoroutine(GetDataSequence());
			}
			else
			{
				MNPopup popup = new MNPopup("Login Failed", "Please check your connection and try again!");
				popup.AddAction("Ok", delegate
				{
				});
				popup.AddDismissListener(delegate
				{
				});
				popup.Show();
				GameManager.isLogin = 0;
			}
		});
	}

	private void AuthCallback(ILoginResult result)
	{
		// Success is read from FB.IsLoggedIn instead of from result, so any outcome that leaves no
		// session, including a cancelled dialog, shows the failure popup.
		if (FB.IsLoggedIn)
		{
			// The Facebook user id doubles as the server file name for this account.
			_myFile = AccessToken.CurrentAccessToken.UserId;
			GameManager.userID = _myFile;
			GameManager.isLogin = 1;
			GameManager._typeLogin = 0;
			_loadingLogin.SetActive(value: true);
			StartCoroutine(GetDataSequence());
		}
		else
		{
			MNPopup popup = new MNPopup("Login Failed", "Please login to sync other devices!");
			popup.AddAction("Ok", delegate
			{
			});
			popup.AddDismissListener(delegate
			{
			});
			popup.Show();
			GameManager.isLogin = 0;
		}
	}

	// A failed download ends the whole restore, so no mix of server and local progress stays logged in.
	private void LoadFailed()
	{
		// Stopping all coroutines also halts the outer LoadSequence or GetDataSequence waiting on
		// the failed download, so no later tag is requested.
		StopAllCoroutines();
		_myFile = "Default";
		GameManager.userID = string.Empty;
		GameManager.isLogin = 0;
		_loadingLogin.SetActive(value: false);
		MNPopup popup = new MNPopup("Login Failed", "Please check your connection and try again!");
		popup.AddAction("Ok", delegate
		{
		});
		popup.AddDismissListener(delegate
		{
		});
		popup.Show();
	}

	private IEnumerator GetDataSequence()
	{
		yield return StartCoroutine(GetFilesName(delegate(string[] a)
		{
			FileNameServer = a;
		}));

		// FileNameServer is set by the callback only when the file list downloads; on error
		// LoadFailed has already stopped this coroutine.
		bool isLoad = false;
		// An exact string match on file names; an account with no server file skips the restore.
		for (int i = 0; i < FileNameServer.Length; i++)
		{
			if (FileNameServer[i] == _myFile)
			{
				isLoad = true;
				break;
			}
		}
		if (isLoad)
		{
			StartCoroutine(LoadSequence());
		}
		else
		{
			// With no server file yet, the current local progress stays as it is and the panel
			// closes.
			MNPopup popup = new MNPopup("Login Successful", "You have logged in sucessfully!");
			popup.AddAction("Ok", delegate
			{
			});
			popup.AddDismissListener(delegate
			{
			});
			popup.Show();
			_loadingLogin.SetActive(value: false);
			base.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Each yield waits for the previous download, so tags arrive in this fixed order. If one
	/// fails, the fields already written keep their server values and the rest keep their local
	/// ones.
	/// </summary>
	private IEnumerator LoadSequence()
	{
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.rate = a;
		}, "rate"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.Tutorial = a;
		}, "Tutorial"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.key_stage = a;
		}, "key_stage"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.levelPlayer = a;
		}, "levelPlayer"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.totalCoin = a;
		}, "totalCoin"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.totalGem = a;
		}, "totalGem"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.totalHP = a;
		}, "totalHP"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.totalPoint = a;
		}, "totalPoint"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.idGun = a;
		}, "idGun"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.idWp = a;
		}, "idWp"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.idSkin = a;
		}, "idSkin"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.idPet = a;
		}, "idPet"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.idZodiac = a;
		}, "idZodiac"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.Exp = a;
		}, "Exp"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.ExpSpecial = a;
		}, "ExpSpecial"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.saveDay = a;
		}, "saveDay"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.saveYear = a;
		}, "saveYear"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.isShowAds = a;
		}, "isShowAds"));
		yield return StartCoroutine(DownloadIntData(delegate(int a)
		{
			GameManager.countEnemy = a;
		}, "countEnemy"));
		yield return StartCoroutine(DownloadStringData(delegate(string a)
		{
			GameManager.userName = a;
		}, "userName"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.levelWeapon = a;
		}, "levelWeapon"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.levelGun = a;
		}, "levelGun"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.levelSkin = a;
		}, "levelSkin"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.levelPet = a;
		}, "levelPet"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.progressMission = a;
		}, "progressMission"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.receive = a;
		}, "receive"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.progressMissionDaily = a;
		}, "progressMissionDaily"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.levelTalentWp = a;
		}, "levelTalentWp"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.levelTalentGun = a;
		}, "levelTalentGun"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.levelTalentDef = a;
		}, "levelTalentDef"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.levelZodiac = a;
		}, "levelZodiac"));
		yield return StartCoroutine(DownloadArayIntData(delegate(int[] a)
		{
			GameManager.bonusStage = a;
		}, "bonusStage"));
		_loadingLogin.SetActive(value: false);
		base.gameObject.SetActive(value: false);
		// Pads an 88-entry bonusStage to 110. Entries 0–79 stay, 20 zeros are inserted after index
		// 79, old entries 80–87 move to 100–107, and two zeros fill 108–109.
		if (GameManager.bonusStage.Length == 88)
		{
			List<int> list = new List<int>();
			for (int i = 0; i < GameManager.bonusStage.Length; i++)
			{
				list.Add(GameManager.bonusStage[i]);
				if (i == 79)
				{
					for (int j = 0; j < 20; j++)
					{
						list.Add(0);
					}
				}
			}
			for (int k = 0; k < 2; k++)
			{
				list.Add(0);
			}
			GameManager.bonusStage = list.ToArray();
		}
		// Each array below gains one trailing zero only when it has the older length; for example,
		// levelWeapon goes from 7 to 8 entries. Any other length is left as it is.
		if (GameManager.levelWeapon.Length == 7)
		{
			List<int> list2 = GameManager.levelWeapon.ToList();
			list2.Add(0);
			GameManager.levelWeapon = list2.ToArray();
		}
		if (GameManager.levelGun.Length == 6)
		{
			List<int> list3 = GameManager.levelGun.ToList();
			list3.Add(0);
			GameManager.levelGun = list3.ToArray();
		}
		if (GameManager.levelSkin.Length == 9)
		{
			List<int> list4 = GameManager.levelSkin.ToList();
			list4.Add(0);
			GameManager.levelSkin = list4.ToArray();
		}
		if (GameManager.levelPet.Length == 3)
		{
			List<int> list5 = GameManager.levelPet.ToList();
			list5.Add(0);
			GameManager.levelPet = list5.ToArray();
		}
	}

	/// <summary>
	/// The int, string and array variants share this request shape and error path; each call
	/// fetches one tag from the account's file.
	/// </summary>
	public IEnumerator DownloadIntData(Action<int> callback, string tag)
	{
		string myURL = "http://savegames.example/StickmanGhost2/ES2.php";
		myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL + "&tag=" + tag);
		yield return StartCoroutine(web.Download());
		if (web.isError)
		{
			Debug.Log(web.error + tag);
			LoadFailed();
		}
		else
		{
			// The response is written to a local file named after the account before the tag is
			// read and passed to the callback.
			web.SaveToFile(_myFile);
			int data = web.Load<int>(tag);
			callback(data);
		}
	}

	public IEnumerator DownloadStringData(Action<string> callback, string tag)
	{
		string myURL = "http://savegames.example/StickmanGhost2/ES2.php";
		myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL + "&tag=" + tag);
		yield return StartCoroutine(web.Download());
		if (web.isError)
		{
			Debug.Log(web.error + tag);
			LoadFailed();
		}
		else
		{
			web.SaveToFile(_myFile);
			string data = web.Load<string>(tag);
			callback(data);
		}
	}

	public IEnumerator DownloadArayIntData(Action<int[]> callback, string tag)
	{
		string myURL = "http://savegames.example/StickmanGhost2/ES2.php";
		myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL + "&tag=" + tag);
		yield return StartCoroutine(web.Download());
		if (web.isError)
		{
			Debug.Log(web.error + tag);
			LoadFailed();
		}
		else
		{
			callback(web.LoadArray<int>(tag));
		}
	}

	public IEnumerator GetFilesName(Action<string[]> callback)
	{
		string myURL = "http://savegames.example/StickmanGhost2/ES2.php";
		// Without a file name, the request returns the list of save file names on the server,
		// which GetDataSequence searches.
		myURL += "?webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
		ES2Web web = new ES2Web(myURL);
		yield return StartCoroutine(web.DownloadFilenames());
		if (web.isError)
		{
			Debug.Log(web.error + tag);
			LoadFailed();
		}
		else
		{
			callback(web.GetFilenames());
		}
	}
}
