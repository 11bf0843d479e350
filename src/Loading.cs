/*
 * Starts loading the GamePlay scene in the background with activation held back. It then tweens an
 * image fill toward the load progress, checking again 0.5 s after each 1 s fill tween ends, until
 * the load reaches 0.9.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public Slider load;
    public Image fillImage;
    public GameObject[] images;
    private int count;
    private AsyncOperation async;
    public GameObject blackScreen;

    void Start()
    {
        Time.timeScale = 1;
        async = SceneManager.LoadSceneAsync("GamePlay");
        async.allowSceneActivation = false;
        _Loading();
        SabloSdk.Instance.HideBanner();
    }

    public void _Loading()
    {
        // While activation is disabled, Unity's async progress stops at 0.9, so 0.9 marks a
        // finished load. The final fill then takes 10 s before the scene is allowed to activate
        // and the black screen is shown.
        if (async.progress >= 0.9f)
        {
            fillImage.DOFillAmount(1f, 10f).OnComplete(() =>
            {
                async.allowSceneActivation = true;
                blackScreen.SetActive(true);
            }).WaitForCompletion();
        }
        else
        {
            fillImage.DOFillAmount(async.progress, 1f).OnComplete(() => { Invoke("_Loading", 0.5f); })
                .WaitForCompletion();
        }
    }

    bool once = true;

    void Update1()
    {
        if (async != null)
        {
            if (async.progress >= 0.9f)
            {
                fillImage.fillAmount = 1;
            }
            else
            {
                fillImage.fillAmount = async.progress;
            }
        }
    }
}
