/*
 * Sets up one stage button. Open stages show their number and hide the lock; closed ones show the
 * lock and an empty label. The click handler captures isOpen and stageInfo, so a locked stage only
 * plays the negative sound. An open stage stores its number in CommonData.curStage and loads the
 * "stage" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageRow : MonoBehaviour
{
    [SerializeField]
    private UILabel levelLabel;

    [SerializeField]
    private GameObject lockSprite;

    [SerializeField]
    private UISprite slotSprite;

    [SerializeField]
    private UIButton btn;

    // method
    public void init(StageInfo stageInfo, bool isOpen = false)
    {
        if (isOpen)
        {
            levelLabel.text = stageInfo.stage+"";
            lockSprite.SetActive(false);
        }
        else
        {
            levelLabel.text = string.Empty;
            lockSprite.SetActive(true);
        }

        // Only a kingflag of 1 changes the slot sprite; other values keep the prefab's sprite.
        if (stageInfo.kingflag == 1)
        {
            slotSprite.spriteName = "slot_default";
        }

        // onClick.Add appends, so calling init twice on one row registers two handlers.
        btn.onClick.Add(new EventDelegate(delegate()
        {
            if (!isOpen)
            {
                MenuGameManager.Instance.playNegativeBtn();
                return;
            }

            MenuGameManager.Instance.playNormalBtn();
            CommonData.curStage = stageInfo.stage;
            SceneManager.LoadScene("stage");
        }));
    }
}
