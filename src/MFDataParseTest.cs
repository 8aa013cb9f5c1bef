/*
 * Reads game data tables through one shared MFJsonParser and logs selected fields of each parsed
 * row to the Unity console. Each parse method asks the parser for one list (dice, stage, store,
 * monster or upgrade-cost rows) and logs one line per entry. Start runs only the monster pass. The
 * dice and stage passes catch any exception, log it as an error and skip their closing "done!"
 * line. The other passes let parser exceptions propagate to Unity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MFDataParseTest : MonoBehaviour
{
    /// <summary>
    /// Created once with the component and reused by every parse method, so all passes read through
    /// the same parser instance.
    /// </summary>
    private MFJsonParser mfParser = new MFJsonParser();

    private void Start()
    {
        parseMonster();
    }

    private void parseDice()
    {
        Debug.LogFormat("#### parseDice");

        try
        {
            List<DiceInfo> infos = mfParser.parseDiceInfo();
            foreach (DiceInfo info in infos)
            {
                Debug.LogFormat("{0} - bet_gold:{1}, open_stage:{2}", info.idx, info.bet_gold, info.open_stage);
            }
        }
        catch(Exception e)
        {
            Debug.LogErrorFormat("error:{0}", e.ToString());
            // Returning here keeps "done!" from being logged after a failed parse, so that line
            // marks a pass that finished without error.
            return;
        }

        Debug.LogFormat("done!");
    }

    private void parseStage()
    {
        Debug.LogFormat("#### parseStage");
        try
        {
            List<StageInfo> infos = mfParser.parseStageInfo();
            foreach( StageInfo info in infos)
            {
                // Each monster-type count from the stage row is copied into a local only to fill
                // the ten placeholders of the format string below, in the same order.
                int treeman1Cnt = info.treeman1;
                int treeman2Cnt = info.treeman2;
                int treeman3Cnt = info.treeman3;
                int archerCnt = info.archer;
                int magic1Cnt = info.magic1;
                int magic2Cnt = info.magic2;
                int magic3Cnt = info.magic3;
                int troll1Cnt = info.troll1;
                int troll2Cnt = info.troll2;
                int swordCnt = info.sword;

                Debug.LogFormat(
                    "treeman1Cnt:{0}, treeman2Cnt:{1}, treeman3Cnt:{2}, archerCnt:{3}, " +
                    "magic1Cnt:{4}, magic2Cnt:{5}, magic3Cnt:{6}, troll1Cnt:{7}, " +
                    "troll2Cnt:{8}, swordCnt:{9}", 
                    treeman1Cnt, treeman2Cnt, treeman3Cnt, archerCnt, magic1Cnt, 
                    magic2Cnt, magic3Cnt, troll1Cnt, troll2Cnt, swordCnt);
            }
        }
        catch ( Exception e )
        {
            Debug.LogErrorFormat("error:{0}", e.ToString());
            return;
        }

        Debug.LogFormat("done!");
    }

    private void parseLangCurrency()
    {
        Debug.LogFormat("#### parseLangCurrency");
        // This call has no try block around it, unlike the dice and stage passes, so a parser
        // exception ends the pass and reaches Unity's log as unhandled.
        List<StoreCurrencyItem> items = mfParser.parseStoreCurrencyItems();
        foreach( StoreCurrencyItem item in items)
        {
            Debug.LogFormat("{0},{1},{2}", item.idx, item.lang, item.currency);
        }
    }

    private void parseShop()
    {
        Debug.LogFormat("#### parseShop");
        List<StoreItem> items = mfParser.parseStoreItems();
        foreach( StoreItem item in items)
        {
            Debug.LogFormat("{0},{1},{2},{3}", item.idx, item.item_id, item.name, item.KRW);
        }
    }

    private void parseMonster()
    {
        Debug.LogFormat("#### parseMonster");
        List<MonsterInfo> items = mfParser.parseMonsterData();
        foreach( MonsterInfo item in items)
        {
            Debug.LogFormat("id:{0}, name:{1}, level:{2}, att:{3}, hp:{4}", item.id, item.name, item.level, item.att, item.hp);
        }
    }

    private void parseEtc()
    {
        Debug.LogFormat("#### parseEtc");
        {
            List<StoneGoldInfo> items = mfParser.parseStoneGold();
            foreach (StoneGoldInfo item in items)
            {
                Debug.LogFormat("{0},{1},{2}", item.level, item.gold_stone, item.levelup_success_percentage);
            }
        }

        {
            List<SkillGoldInfo> items = mfParser.parseSkillGold();
            foreach(SkillGoldInfo item in items)
            {
                Debug.LogFormat("{0},{1},{2}", item.level, item.fireball, item.levelup_success_percentage);
            }
        }
    }
}
