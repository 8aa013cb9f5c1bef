/*
 * One row of the skill list. init stores the skill id and draws the title, icon, level, cost and
 * detail from the account's current level and the skill tables. clickButton rechecks the level and
 * takes one of two paths. At level 0 the skill is bought through an in-app purchase whose receipt
 * is then sent to the server. Otherwise gold is checked locally and a level-up request is sent,
 * and its result may be success or failure. The refs cached in Awake are used throughout.
 */
using UnityEngine;

public class SkillCardRow : MonoBehaviour
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private UILabel goldLabel;
    [SerializeField]
    private UILabel detailLabel;
    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private UIButton levelBtn;

    // ref
    private SkillManager skm;
    private AccountManager am;
    private SystemMessageManager sm;
    private MenuGameManager mgm;

    // member
    private SKILL_ID id = SKILL_ID.Count;

    // method
    void Awake()
    {
        skm = SkillManager.Instance;
        am = AccountManager.Instance;
        sm = SystemMessageManager.Instance;
        mgm = MenuGameManager.Instance;
    }

    public void init(SKILL_ID id)
    {
        this.id = id;

        drawUI();
    }

    private void drawUI()
    {
        // Level 0 means the skill is not owned, and a level at or above getMaxLevel hides the
        // button entirely.
        int level = am.getSkillLevel(id);
        int maxLevel = skm.getMaxLevel();

        iconSprite.spriteName = id.ToString();

        titleLabel.text = CommonData.getSkillName(id);

        // Example: with a max level of 10, level 10 shows "MAX Level" and hides levelBtn, while
        // level 3 shows "Level 3" and the gold cost for level 3.
        if (level >= maxLevel)
        {
            levelLabel.text = "MAX Level";
            levelBtn.gameObject.SetActive(false);
        }
        else
        {
            // For an unowned skill no cost or spec is looked up, so goldLabel gets fixed text and
            // detailLabel keeps whatever it held.
            if(level == 0)
            {
                levelLabel.text = "Need to buy";
                goldLabel.text = "But iy!";
            }
            else
            {
                int gold = skm.getGoldInfo(id, level);
                int skillspect = skm.getSkillSpecInfo(id, level);

                levelLabel.text = "Level " + level;
                goldLabel.text = string.Format("{0} GOLD", gold.ToString("n0"));
                detailLabel.text = CommonData.getSkillDetail(id, skillspect);
            }            

            // Re-enabled because the same row is redrawn after a purchase or level-up.
            levelBtn.gameObject.SetActive(true);
        }
    }

    public void clickButton()
    {
        // 버튼 클릭시 효과음.
        mgm.playNormalBtn();

        // The level is read again instead of cached, so a click acts on the account's current
        // state.
        int level = am.getSkillLevel(id);
        int maxLevel = skm.getMaxLevel();

        if (level >= maxLevel)
        {
            return;
        }

        if (level == 0)
        {
            IAPManager iapManager = IAPManager.Instance;
            ITEM_ID_GROUP item_id = CommonData.convertSkillToIAPItem(id);
            // The loading panel hides as soon as the store callback fires; an unsuccessful
            // purchase shows nothing further.
            sm.showLoadingPanel();
            iapManager.BuyConsumable(item_id, (product_item_id, isSuccess, product) => {
                sm.hideLoadingPanel();
                if (isSuccess)
                {
                    mgm.playPurchaseSound();
                    // send purchaze info to server
                    WWWSender.Instance.purchase(item_id, product.receipt, (code) =>
                    {
                        // Only a server-confirmed purchase refreshes the wealth UI and redraws the
                        // row from the account's new skill level; any other code shows a failure
                        // message.
                        if (code == WWWHelper.STATUS_CODE.success)
                        {
                            mgm.refreshWealthUI();
                            drawUI();
                            Debug.LogFormat("[SHOPPANEL] PURCASED SUCCESS!");
                        }
                        else
                        {
                            sm.show("PURCASED FAILED!", () => {
                                // 버튼 클릭시 효과음.
                                mgm.playNormalBtn();
                            });
                        }
                    });
                }
            });
        }
        else
        {
            // The local gold check only decides whether to send the request. Example: 500 gold
            // against a cost of 800 opens the not-enough-gold dialog and sends nothing.
            float gold = AccountManager.Instance.userInfo.gold;
            int needs = skm.getGoldInfo(id, level);
            if (gold < needs)
            {
                showNotEnoughGoldMsgPanel();
                return;
            }

            sm.showLoadingPanel();
            WWWSender.Instance.enforce(id, (code, enforceInfo) =>
            {
                sm.hideLoadingPanel();

                string msg = "Level up Failed!";
                // The request can return without a level gain. In that case the row is not
                // redrawn, but the wealth UI is refreshed either way once the message is
                // dismissed.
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
                    // 버튼 클릭시 효과음.
                    mgm.playNormalBtn();

                    if (enforceInfo.is_levelup)
                    {
                        drawUI();
                    }

                    mgm.refreshWealthUI();
                });
            }
            );
        }
    }

    /// <summary>
    /// Two-button dialog: the first callback only plays the click sound, and the second also opens
    /// the store panel.
    /// </summary>
    private void showNotEnoughGoldMsgPanel()
    {
        mgm.playNegativeBtn();

        sm.show("Not enough gold", "OK", "GO TO SHOP", () =>
        {
            //버튼 클릭시 효과음.
            mgm.playNormalBtn();
        },
        () =>
        {
            mgm.playNormalBtn();
            MenuGameManager.Instance.openStorePanel();
        }
        );
    }
}
