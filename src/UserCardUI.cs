/*
 * Shows the account's gold, exp and level once on Start. refreshGoldUI animates the gold label
 * from the last shown amount to the account's current gold over about two seconds. latestGold
 * carries the shown value between runs, and only one counting coroutine runs at a time.
 */
using UnityEngine;

using System.Collections;

public class UserCardUI : MonoBehaviour
{
    [SerializeField]
    private UILabel goldLabel;
    [SerializeField]
    private UILabel expLabel;
    [SerializeField]
    private UISlider expSlider;
    [SerializeField]
    private UILabel nameLabel;

    private float latestGold;
    private IEnumerator countGoldUIIE;

    void Start()
    {
        UserInfo userInfo = AccountManager.Instance.userInfo;
        goldLabel.text = userInfo.gold.ToString("n0");
        expLabel.text = userInfo.exp.ToString("n0");
        nameLabel.text = string.Format("LV. {0}", userInfo.level);

        latestGold = userInfo.gold;
    }

    public void refreshGoldUI()
    {
        // The previous run is stopped before a new one starts, so two counts never write the label
        // at once.
        if (countGoldUIIE != null)
        {
            StopCoroutine(countGoldUIIE);
        }

        countGoldUIIE = countGoldUI();
        StartCoroutine(countGoldUIIE);
    }

    IEnumerator countGoldUI()
    {
        float pointAnimDurationSec = 2f;
        float pointAnimTimer = 0f;
        float currentGold = AccountManager.Instance.userInfo.gold;
        float startGold = latestGold;
        float displayedGold = latestGold;

        // Lerp clamps its t to 1, so after two seconds displayedGold equals currentGold exactly
        // and the loop ends. Example: counting from 1,000 to 3,000, one second in shows 2,000.
        while (displayedGold != currentGold)
        {
            pointAnimTimer += Time.deltaTime;

            float prcComplete = pointAnimTimer / pointAnimDurationSec;

            displayedGold = Mathf.Lerp(startGold, currentGold, prcComplete);
            goldLabel.text = displayedGold.ToString("n0");
            latestGold = displayedGold;

            // Each step waits for the next fixed update, while progress is measured with
            // Time.deltaTime.
            yield return new WaitForFixedUpdate();
        }

        // latestGold follows the shown value, so a count restarted midway begins where this one
        // stood.
        latestGold = currentGold;
    }
}
