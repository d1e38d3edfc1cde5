/*
 * Splash sequence in which the logo and the version text start invisible and fade in over two
 * seconds, then fade out over two more. The end of the logo's fade-out starts DelayStart, which
 * waits another two seconds and then loads the "Game" scene asynchronously.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public Image LogoImage;
    public Text VersionText;

    private void Start()
    {
        VersionText.text = string.Format("{0}v", Application.version);
        LogoImage.DOFade(0, 0);
        VersionText.DOFade(0, 0);

        VersionText.DOFade(1, 2).OnComplete(() =>
        {
            VersionText.DOFade(0, 2);
        });

        LogoImage.DOFade(1, 2).OnComplete(() =>
        {
            LogoImage.DOFade(0, 2).OnComplete(() =>
            {
                StartCoroutine(DelayStart());
            });
        });
    }

    private IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(2);
        AsyncOperation async = SceneManager.LoadSceneAsync("Game");
        // Only yields each frame until the async load reports done.
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
