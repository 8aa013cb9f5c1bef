/*
 * Builds the stone list once on Start with one StoneCardRow per STONE_ID value up to the Count
 * member, then lays out the grid. The close button deactivates the panel.
 */
using System;
using UnityEngine;

public class StonePanel : MonoBehaviour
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
        foreach(STONE_ID id in Enum.GetValues(typeof(STONE_ID)))
        {
            // Count ends the list, so it and any later values get no row.
            if (id == STONE_ID.Count)
            {
                break;
            }

            StoneCardRow newPrefab = NGUITools.AddChild(holder, cardPrefab).GetComponent<StoneCardRow>();
            newPrefab.init(id);
        }
        // Layout runs once, after every row exists.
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
