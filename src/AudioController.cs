/*
 * Plays background music and one-shot sound effects from a single object that survives scene
 * loads. Awake sets the music mute from GameManager.key_music, and Update reapplies it every
 * frame, also muting while GameManager.isMSGamePlay is set. Each public Sound method checks
 * GameManager.key_sound and, only when it equals 1, starts PlaySound with one of the clips
 * assigned in the inspector. PlaySound gives every effect its own temporary GameObject and
 * AudioSource, so effects can overlap, and removes it once the clip length has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour {

	AudioSource fxSound;
	/// <summary>
	/// Set by the first Awake to run; other controllers reach the effects through it, so it must
	/// exist before their first call.
	/// </summary>
	public static AudioController Instance { get; private set; }
	/// <summary>
	/// Each clip here is played by its own Sound method below.
	/// </summary>
	public AudioClip NoneAtk, NoneSkill1, NunAtk, SwordAtk, SwordSkill2, SwordSkill3, XoayAtk, XoayRange,CloudAtk
	,CloudSkill3,Gun1,Gun2,Gun3,Gun4,Gun5,Gun6,GunMusic1,GunMusic2,Gun6Special, GunError,EnemyDie,lvUP,CoinDrop,GemDrop,LazePet,buttonAll,
		Win,Lose,Error,IncreaseDef,IncreaseAttack,Jump,Shield,PaladinAtk,PaladinSkill1,PaladinSkill2,PaladinAtk5,
		double_Kill,triple_Kill,ultra_Kill,penta_Kill,hammerSkill3,hammerFire;

	public AudioSource BGmusic;
	void Awake()
	{
		// A copy created by loading another scene destroys itself and returns before touching the
		// music, so the first instance keeps playing without a restart.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		// Only 0 mutes at startup; any other value leaves the music audible until Update runs.
		if (GameManager.key_music == 0 )
		{
			BGmusic.mute = true;
		}else
		{
			BGmusic.mute = false;
		}

		// Playback starts even when muted, so unmuting later in Update resumes the track mid-way
		// rather than from the beginning.
		BGmusic.Play();
		
	}

	// Update is called once per frame
	void Update () {
		// Running every frame means changes to the settings or to isMSGamePlay take effect without
		// an outside call. A key_music value other than 0 or 1, with isMSGamePlay false, matches
		// neither branch and leaves the mute state as it was.
		if (GameManager.key_music == 0 || GameManager.isMSGamePlay)
		{
			BGmusic.mute = true;
		}else if(GameManager.key_music == 1 && !GameManager.isMSGamePlay)
		{
			BGmusic.mute = false;
		}
	}

	/// <summary>
	/// Every Sound method follows this pattern: effects play only when key_sound is exactly 1, so 0
	/// or any other value silences them.
	/// </summary>
	public void SoundLazePet()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(LazePet));
		}
	}

	
	public void SoundError()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Error));
		}
	}
	public void SoundErrorGun()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(GunError));
		}
	}
	public void SoundNoneAtk()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(NoneAtk));
		}
	}
	public void SoundNoneSkill1()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(NoneSkill1));
		}
	}
	public void SoundNunAtk()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(NunAtk));
		}
	}
	public void SoundSwordAtk()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(SwordAtk));
		}
	}
	public void SoundSwordSkill2()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(SwordSkill2));
		}
	}
	public void SoundSwordSkill3()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(SwordSkill3));
		}
	}
	public void SoundXoayAtk()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(XoayAtk));
		}
	}
	public void SoundXoayRange()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(XoayRange));
		}
	}
	public void SoundCloudAtk()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(CloudAtk));
		}
	}
	public void SoundCloudSkill3()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(CloudSkill3));
		}
	}
	public void SoundGun1()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Gun1));
		}
	}
	public void SoundGun2()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Gun2));
		}
	}
	public void SoundGun3()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Gun3));
		}
	}
	public void SoundGun4()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Gun4));
		}
	}
	public void SoundGun5()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Gun5));
		}
	}
	public void SoundGun6()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Gun6));
		}
	}
	public void SoundGun6Special()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Gun6Special));
		}
	}
	public void SoundEnemyDie()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(EnemyDie));
		}
	}

	public void SoundWin()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Win));
		}
	}
	public void SoundLose()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Lose));
		}
	}
	public void SoundLevelUp()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(lvUP));
		}
	}
	public void SoundCoin()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(CoinDrop));
		}
	}
	public void SoundGem()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(GemDrop));
		}
	}
	public void SoundJump()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Jump));
		}
	}
	public void SoundItemDef()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(IncreaseDef));
		}
	}
	public void SoundShield()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(Shield));
		}
	}
	public void SoundItemAttack()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(IncreaseAttack));
		}
	}
	public void SoundButtonAll()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(buttonAll));
		}
	}
	public void SoundPaladinAtk()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(PaladinAtk));
		}
	}
	public void SoundPaladinSkill1()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(PaladinSkill1));
		}
	}
	public void SoundPaladinSkill2()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(PaladinSkill2));
		}
	}
	public void SoundHammerSkill3()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(hammerSkill3));
		}
	}
	public void SoundHammerFire()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(hammerFire));
		}
	}
	public void SoundGunMusic1()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(GunMusic1));
		}
	}
	public void SoundGunMusic2()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(GunMusic2));
		}
	}
	public void SoundPaladin5()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(PaladinAtk5));
		}
	}
	public void SoundDoubleKill()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(double_Kill));
		}
	}
	public void SoundTripleKill()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(triple_Kill));
		}
	}
	public void SoundUltraKill()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(ultra_Kill));
		}
	}
	public void SoundPentaKill()
	{
		if (GameManager.key_sound == 1)
		{
			StartCoroutine (PlaySound(penta_Kill));
		}
	}
	/// <summary>
	/// Each call builds a throwaway GameObject with its own AudioSource, so overlapping effects do
	/// not cut each other off as they would on one shared source.
	/// </summary>
	IEnumerator PlaySound(AudioClip clip)
	{
		// Crear objeto de audio
		var go = new GameObject("Audio: " + clip.name);

		var source = go.AddComponent<AudioSource>();
		source.clip = clip;

		go.GetComponent<AudioSource>().PlayOneShot(clip);
		// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the temporary object
		// stays until time resumes. For example, a 1.5 second clip's object is destroyed 1.5
		// scaled seconds after it starts.
		yield return new WaitForSeconds(clip.length);
		// Destroying the object also removes its AudioSource, which is why the wait above must
		// cover the whole clip.
		Destroy(go);
	}
}
