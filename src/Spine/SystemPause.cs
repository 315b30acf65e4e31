/*
 * Shows and runs a pause board. On appearing, it scales the board up from a tenth of its size and
 * sets the sound and music "off" markers from GameManager's flags. Button callbacks toggle those
 * flags, reload the stage or the shop, or resume. Resume shrinks the board to zero; only when that
 * tween completes does Finish restore the time scale (outside arena mode) and destroy the board.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace Spine
{
    public class SystemPause : MonoBehaviour
    {
        public int crStage;
        public GameObject board;
        public GameObject OFFSound;
        public GameObject OFFMusic;
        public GameObject _UIGamePlay;

        void Start()
        {
            board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            // SetUpdate(true) makes DOTween ignore Time.timeScale, so the board animates even
            // while the game is paused at scale 0.
            board.transform.DOScale(1, 0.25f).SetEase(Ease.Linear).SetUpdate(true);
            checkSoundandMusic();
        }

        void OnclickContinue()
        {
            AudioController.Instance.SoundButtonAll();
            // The joystick is shown at once, while Finish waits for the close tween to end.
            _UIGamePlay.GetComponent<UIGamePlayController>().ShowJoytick();
            board.transform.DOScale(0, 0.25f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(Finish);
        }

        void OnclickReplay()
        {
            AudioController.Instance.SoundButtonAll();
            // Storing this.crStage before loading "LoadingGamePlay" is how the loading scene knows
            // which stage to restart.
            GameManager.stage = this.crStage;
            SceneManager.LoadScene("LoadingGamePlay");
        }

        void OnclickMenu()
        {
            SceneManager.LoadScene("LoadingShop");
        }

        void Finish()
        {
            // In arena mode the time scale is left as it is.
            if (!GameManager.isArena)
                Time.timeScale = 1;
            Destroy(this.gameObject);
        }

        void OnclickSound()
        {
            AudioController.Instance.SoundButtonAll();    

            // A flag of 0 means muted and shows the OFFSound marker, and 1 means on; this click
            // flips between the two states.
            if (GameManager.key_sound == 0)
            {
                GameManager.key_sound = 1;
                OFFSound.SetActive(false);
            }
            else
            {
                GameManager.key_sound = 0;
                OFFSound.SetActive(true);
            }
        }
        void OnclickMusic()
        {
            AudioController.Instance.SoundButtonAll();

            if (GameManager.key_music == 0)
            {
                GameManager.key_music = 1;
                OFFMusic.SetActive(false);
            }
            else
            {
                GameManager.key_music = 0;
                OFFMusic.SetActive(true);
            }
        }

        /// <summary>
        /// Uses the same 0-means-off rule as the click handlers, so the markers match the stored
        /// flags when the board opens.
        /// </summary>
        void checkSoundandMusic()
        {
            if (GameManager.key_sound == 0)
            {
                OFFSound.SetActive(true);
            }
            else
            {
                OFFSound.SetActive(false);
            }

            if (GameManager.key_music == 0)
            {
                OFFMusic.SetActive(true);
            }
            else
            {
                OFFMusic.SetActive(false);
            }
        }
    }
}
