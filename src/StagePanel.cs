/*
 * Builds the stage selection list on Start with one StageRow per stage from 1 to the maximum. Each
 * row is marked open when the account's open_stage reaches it. The row to scroll to is remembered
 * and centered shortly after layout through a delayed call. That row is the current stage, or the
 * last open stage when the current one lies beyond it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StagePanel : MonoBehaviour
{
    [SerializeField]
    private GameObject stageRowPrefab;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UICenterOnChild centerOnChild;
    private Transform target_position_tr;
    [SerializeField]
    private UIScrollView scrollView;

    void Start()
    {
        drawUI();
    }

    private void drawUI()
    {
        GameObject holder = grid.gameObject;
        StageManager sm = StageManager.Instance;
        int stageSize = sm.getMaxStage();
        int userOpenstage = AccountManager.Instance.userInfo.open_stage;
        int selectedStage = CommonData.curStage;
        int lastOpenStage = AccountManager.Instance.userInfo.open_stage;
        // Example: curStage 7 with open_stage 4 scrolls to stage 4, while curStage 3 with
        // open_stage 4 scrolls to stage 3.
        int scrollTarget = selectedStage;
        if (lastOpenStage < selectedStage)
        {
            scrollTarget = lastOpenStage;
        }

        for (int i=1; i<=stageSize; i++)
        {
            bool isOpen = false;
            if (userOpenstage >= i){
                isOpen = true;
            }

            StageRow newPrefab = NGUITools.AddChild(holder, stageRowPrefab).GetComponent<StageRow>();
            newPrefab.init(sm.getStageInfo(i), isOpen);

            if(i == scrollTarget)
            {
                // If scrollTarget falls outside 1..stageSize, no row is stored here and the field
                // stays null.
                target_position_tr = newPrefab.transform;
            }
        }

        grid.Reposition();
       
        // Centering is deferred by 0.1 seconds, after the grid Reposition call, instead of being
        // done at once.
        Invoke("repositionStage", 0.1f);
    }

    private void repositionStage()
    {
        centerOnChild.CenterOn( target_position_tr);
    }
}
