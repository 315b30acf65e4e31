/*
 * Shows a timed loading screen: a coroutine fills a clipped bar and walks the Player right in 60
 * steps of 0.02 s, then opens the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingFirst : MonoBehaviour {
    public tk2dClippedSprite clipBar;
    float stepPercent;
    public Transform Player;

    void Start () {
        GameManager.isMSGamePlay = false;
        Time.timeScale = 1;
        stepPercent = 1.665f;
        StartCoroutine(EndLoading());
    }

    IEnumerator EndLoading()
    {
        for(int i=0;i< 60;i++)
        {
       
            yield return new WaitForSeconds(0.02f);
            clipBar.ClipRect = new Rect(clipBar.ClipRect.x+ stepPercent / 100f, 0, 1, 1);
            // X goes from -4.1 at i = 0 to about 4.05 at i = 59, because 1.665 × 59 × 8.3 / 100 ≈
            // 8.15.
            Player.position = new Vector3(-4.1f+stepPercent * i *8.3f/ 100f, Player.position.y, 0);
        }
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("Menu");
    }

}
