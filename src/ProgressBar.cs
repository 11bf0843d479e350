using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public GameObject progressBar;
    public Text progressCount;
    public Image fillImage;
    int totalObjects;
    float percentage;
    int currCount;

    void Start()
    {
        if (Preferences.Instance.Level == 1)
        {
            progressBar.SetActive(true);
            // Level 1 has a single step, so one Progress call fills the bar to 100.
            totalObjects = 1;
            currCount = 0;
            percentage = currCount / totalObjects;
            progressCount.text = percentage + "%";
            fillImage.fillAmount = percentage / 100f;
            progressCount.gameObject.SetActive(false);
        }
        else if (Preferences.Instance.Level == 6)
        {
            totalObjects = 5;
            currCount = 0;
            percentage = currCount / totalObjects;
            progressCount.text = percentage + "%";
            fillImage.fillAmount = percentage / 100f;
        }
    }

    /// <summary>
    /// Each call adds one step. percentage is currCount / totalObjects * 100, so 2 of 5 gives 40.
    /// On level 1 the animated fill, in percent, is compared with completeValue.
    /// </summary>
    public void Progress(int completeValue)
    {
        currCount++;
        percentage = (float) currCount / totalObjects * 100;
        progressCount.text = percentage + "";
        fillImage.DOFillAmount((percentage) / 100f, 2).OnUpdate(() =>
        {
            // The label and the level 1 bar's hiding follow the animated fill, not the target, so
            // the label counts up over the 2 s tween.
            progressCount.text = ((int) (fillImage.fillAmount * 100)) + "%";
            if (fillImage.fillAmount * 100 >= completeValue && Preferences.Instance.Level == 1)
            {
                progressBar.SetActive(false);
            }
        }).WaitForCompletion();
    }

    void WaitInComplete()
    {
        FindObjectOfType<GameManager>().LevelComplete();
    }
}
