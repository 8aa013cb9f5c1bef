/*
 * Builds the skill list once on Start. It adds one SkillCardRow per SKILL_ID value in enum order,
 * stops at the Count member, and then lays out the grid. The close button deactivates the panel.
 */
using System;
using UnityEngine;

public class SkillPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject cardPrefab;
    [SerializeField]
    private UIGrid grid;
    void Start()
    {
        drawCard();
    }

    private void drawCard()
    {
        GameObject holder = grid.gameObject;
        foreach(SKILL_ID id in Enum.GetValues(typeof(SKILL_ID)))
        {
            // Count ends the list, so any values declared after it get no row either, because of
            // the break.
            if (id == SKILL_ID.Count)
            {
                break;
            }

            SkillCardRow newPrefab = NGUITools.AddChild(holder, cardPrefab).GetComponent<SkillCardRow>();
            newPrefab.init(id);
        }
        // Runs once after every row is added, so the grid lays them all out together.
        grid.Reposition();
    }

    // ref
    public void clickCloseButon()
    {
        // 버튼 클릭시 효과음.
        MenuGameManager.Instance.playNormalBtn();

        closePanel();
    }

    // private
    private void closePanel()
    {
        gameObject.SetActive(false);
    }
}
