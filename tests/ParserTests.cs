/*
 * Checks MFJsonParser against the game's bundled tables and against hand-built server replies,
 * then queries the manager singletons for values taken from those tables. Replies are wrapped by
 * Reply into a status-100 envelope whose recv holds the given JSON, so each parser test varies
 * only the recv part, or drops recv entirely to see what the parser does without it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>MFJsonParser's rules and what the managers answer from the game's tables.</summary>
    public class ParserTests
    {
        readonly MFJsonParser parser = new MFJsonParser();

        static JSONObject Reply(string recv) { return new JSONObject("{\"status\":100,\"recv\":" + recv + "}", -2, false, false); }

        [Fact]
        public void TablesParseWithTheirNamedIds()
        {
            var monsters = parser.parseMonsterData();
            Assert.Equal(50, monsters.Count);
            Assert.Equal(MONSTER_ID.troll2, monsters.Last().id);
            Assert.Equal(LOCATION_ID.castle, parser.parseStageInfo().Last().location);
            var shop = parser.parseStoreItems();
            Assert.Equal(8, shop.Count);
            Assert.All(shop, item => Assert.Equal("aos", item.os));
            Assert.Contains(parser.parseStoreCurrencyItems(), c => c.lang == "Korean" && c.currency == "KRW");
        }

        [Fact]
        public void UserInfoReadsItsLineUpsFromJsonArrayStrings()
        {
            // Reflection gives every int and float field of UserInfo a value of 1, except level,
            // which gets 7. That way the reply carries every number field the class has.
            var fields = string.Join(",", typeof(UserInfo).GetFields().Where(f => f.FieldType == typeof(int) || f.FieldType == typeof(float))
                .Select(f => "\"" + f.Name + "\":" + (f.Name == "level" ? 7 : 1)));
            // monsters is a JSON array inside a string; "nobody" is not a MONSTER_ID, and the
            // expected list keeps only archer and troll1.
            var info = parser.parseUserInfo(Reply("{" + fields + ",\"id\":\"a\",\"name\":\"A\",\"os\":\"aos\",\"lang\":\"English\",\"app_ver\":\"v1\"," +
                "\"monsters\":\"[\\\"archer\\\",\\\"nobody\\\",\\\"troll1\\\"]\",\"pvp_monsters\":\"[]\"}"));
            Assert.Equal(7, info.level);
            Assert.Equal(new[] { MONSTER_ID.archer, MONSTER_ID.troll1 }, info.monsters);
            Assert.Empty(info.pvp_monsters);
            // A recv with only m_no is expected to give null rather than a half-filled UserInfo.
            Assert.Null(parser.parseUserInfo(Reply("{\"m_no\":1}")));
        }

        [Fact]
        public void EnforceResultTakesTheLevelFromTheIdsOwnKey()
        {
            // The level comes from the key named by the given id, so "att_stone":4 gives level 4,
            // and a stone result leaves monster_id at MONSTER_ID.Count.
            var info = parser.parseEnforceInfoResult(Reply("{\"gold\":700,\"need_gold\":300,\"is_levelup\":true,\"percent\":80,\"att_stone\":4}"), "att_stone", ENFORCE_TYPE.STONE);
            Assert.True(info.is_levelup);
            Assert.Equal(4, info.level);
            Assert.Equal(700f, info.gold);
            Assert.Equal(STONE_ID.att_stone, info.stone_id);
            Assert.Equal(MONSTER_ID.Count, info.monster_id);
        }

        [Fact]
        public void PvpHistoryAndRankReadTheirLineUps()
        {
            // The second entry's "bad" name is not a monster, so each parsed line-up is expected
            // to hold only the sword at level 3.
            string lineUp = "\"[{\\\"name\\\":\\\"sword\\\",\\\"level\\\":3},{\\\"name\\\":\\\"bad\\\",\\\"level\\\":1}]\"";
            var history = parser.parsePVPHistoryList(Reply("[{\"win_flag\":1,\"win\":2,\"lose\":1,\"reg_datetime\":\"2026-01-01 10:00:00\",\"pvp_name\":\"R\"," +
                "\"monsters\":" + lineUp + ",\"pvp_monsters\":\"[]\"}]"));
            Assert.Equal("R", history[0].pvp_name);
            Assert.Equal(3, history[0].monsters.Single().level);
            // A recv that is an object instead of an array gives null.
            Assert.Null(parser.parsePVPHistoryList(Reply("{}")));

            int left;
            var rank = parser.parsePVPRank(Reply("{\"left_sec\":99,\"rank\":[{\"name\":\"Top\",\"ladder\":1010,\"monsters\":" + lineUp + "}]}"), out left);
            Assert.Equal(99, left);
            Assert.Equal(1010, rank[0].ladder);
            Assert.Equal(MONSTER_ID.sword, rank[0].monsters.Single().id);

            var noRecv = new JSONObject("{\"status\":100}", -2, false, false);
            Assert.Null(parser.parsePVPHistoryList(noRecv));
            Assert.Null(parser.parsePVPRank(noRecv, out left));
            // Without a rank array the result is null, yet left_sec is still written out as 5;
            // with rank but no left_sec, left comes back 0.
            Assert.Null(parser.parsePVPRank(Reply("{\"left_sec\":5}"), out left));
            Assert.Equal(5, left);
            Assert.Single(parser.parsePVPRank(Reply("{\"rank\":[{\"name\":\"Top\",\"monsters\":" + lineUp + "}]}"), out left));
            Assert.Equal(0, left);
        }

        [Fact]
        public void ManagersAnswerFromTheTables()
        {
            // Archer tops out at level 5, and asking for level 9 gives null.
            Assert.Equal(5, MonsterManager.Instance.getMaxMonsterInfo(MONSTER_ID.archer).level);
            Assert.Null(MonsterManager.Instance.getMonsterInfo(MONSTER_ID.archer, 9));
            Assert.Equal(0, StoneManager.Instance.getStoneSpecInfo(STONE_ID.hp_stone, 0));
            // At the maximum stone level the gold cost reads 0.
            Assert.Equal(0, StoneManager.Instance.getStoneGoldInfo(STONE_ID.hp_stone, StoneManager.Instance.getMaxLevel()));
            Assert.Equal(20, StoneManager.Instance.getStoneSpecInfo(STONE_ID.hp_stone, 2));
            Assert.Equal(600, SkillManager.Instance.getGoldInfo(SKILL_ID.fireball2, 1));
            Assert.Equal(5, StageManager.Instance.getMaxStage());
            Assert.Equal(25, AccountManager.Instance.getUserMaxLevel());
            var am = AccountManager.Instance;
            // Replacing userInfo shows each getter reads its own field. clearUserInfo then resets
            // it, so the monster level reads 0 again.
            am.userInfo = new UserInfo { giantfireball = 2, dex_stone = 3, magic2 = 4 };
            Assert.Equal(2, am.getSkillLevel(SKILL_ID.giantfireball));
            Assert.Equal(3, am.getStoneLevel(STONE_ID.dex_stone));
            Assert.Equal(4, am.getUsersMonsterLevel(MONSTER_ID.magic2));
            am.clearUserInfo();
            Assert.Equal(0, am.getUsersMonsterLevel(MONSTER_ID.magic2));
        }
    }
}
