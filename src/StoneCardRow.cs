/*
 * One row of the stone list. init stores the stone id, and drawUI fills the labels from the
 * account's stone level and the stone tables. clickLevelupBtn rechecks the level and local gold,
 * then sends a level-up request and shows its outcome. There is no purchase path here: every level
 * below max, including 0, is drawn and upgraded the same way.
 */
using UnityEngine;

public class StoneCardRow : MonoBehaviour
{
    // ref
    public GameObject goldButton;
    public UISprite iconSprite;
    public UILabel titleLabel;
    public UILabel levelLabel;
    public UILabel goldLabel;
    public UILabel detailLabel;
    private StoneManager si;
    private AccountManager am;
    private SystemMessageManager sm;
    private MenuGameManager mgm;

    // member
    private STONE_ID stoneID = STONE_ID.att_stone;

    // method
    void Awake()
    {
        si = StoneManager.Instance;
        am = AccountManager.Instance;
        sm = SystemMessageManager.Instance;
        mgm = MenuGameManager.Instance;
    }

    public void init(STONE_ID stoneID)
    {
        this.stoneID = stoneID;

        drawUI();
    }

    private void drawUI()
    {
        int curStoneLevel = am.getStoneLevel(stoneID);
        // Cost and spec are looked up even at max level; the spec feeds the detail label, but the
        // cost is shown only below max.
        int needs_gold = si.getStoneGoldInfo(stoneID, curStoneLevel);
        int stnSpec = si.getStoneSpecInfo(stoneID, curStoneLevel);
        int maxLevel = si.getMaxLevel();
       
        iconSprite.spriteName = stoneID.ToString();
        titleLabel.text = CommonData.getStoneName(stoneID);
        detailLabel.text = CommonData.getStoneDetail(stoneID, stnSpec);

        // max level?
        if (curStoneLevel >= maxLevel)
        {
            levelLabel.text = "MAX Level";
            goldButton.SetActive(false);
        }
        else
        {
            levelLabel.text = "Level " + curStoneLevel;
            goldLabel.text = string.Format("{0} GOLD", needs_gold.ToString("n0"));
            goldButton.SetActive(true);
        }
    }

    public void clickLevelupBtn()
    {
        int curStoneLevel = am.getStoneLevel(stoneID);
        int maxLevel = si.getMaxLevel();
        // Example: needing 1,200 gold with 1,000 on hand opens the not-enough-gold dialog and
        // sends no request; the comparison is done in float.
        int needs_gold = si.getStoneGoldInfo(stoneID, curStoneLevel);
        float gold = am.userInfo.gold;

        // max level?
        if (curStoneLevel >= maxLevel)
        {
            return;
        }

        // 골드가 부족해요.
        if (needs_gold > gold)
        {
            showNotEnoughGoldMsgPanel();
            return;
        }

        sm.showLoadingPanel();
        WWWSender.Instance.enforce(stoneID, (code, enforceInfo) =>
        {
            sm.hideLoadingPanel();

            string msg = "Level up Failed!";
            // A failed level-up still ends with a message and a wealth UI refresh; the row is
            // redrawn only on success.
            if (enforceInfo.is_levelup)
            {
                msg = "Level up Successed!";
                mgm.playPurchaseSound();
            }
            else
            {
                mgm.playNegativeBtn();
            }

            sm.show(msg, () => {
                if (enforceInfo.is_levelup)
                {
                    drawUI();
                }

                // 버튼 클릭시 효과음.
                mgm.playNormalBtn();

                mgm.refreshWealthUI();
            });
        }
        );
    }

    private void showNotEnoughGoldMsgPanel()
    {
        mgm.playNegativeBtn();

        // The second callback opens the store panel through the cached MenuGameManager.
        sm.show("Not enough gold", "OK", "GO TO SHOP", () =>
        {
            //버튼 클릭시 효과음.
            mgm.playNormalBtn();
        },
        () =>
        {
            mgm.playNormalBtn();
            mgm.openStorePanel();
        }
        );
    }
}
