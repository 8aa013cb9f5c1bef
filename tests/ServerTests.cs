/*
 * Calls the client's network methods one by one against the server of a fresh Play, then reads the
 * outcome from the returned status and from AccountManager.Instance.userInfo. Send starts a call,
 * captures the status code from its callback, and runs Host.Settle so that the request has
 * finished before the code is returned. Valid and Enforce build on Send to return the session flag
 * and the enforce reply. Expected numbers follow from the hero and Rival rows in Play.Accounts.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Code = WWWHelper.STATUS_CODE;

namespace Tests
{
    /// <summary>Each WWWSender call against the server stand-in started for the test.</summary>
    public class ServerTests : System.IDisposable
    {
        readonly Play play = new Play();
        static WWWSender Ws { get { return WWWSender.Instance; } }
        static UserInfo User { get { return AccountManager.Instance.userInfo; } }

        /// <summary>
        /// The result stays failed if the callback never runs. Settle must come after the call so
        /// that the reply is handled before returning.
        /// </summary>
        Code Send(System.Action<System.Action<Code>> call)
        {
            Code result = Code.failed;
            call(c => result = c);
            play.Host.Settle();
            return result;
        }
        Code Login(string id, string pw) { return Send(done => Ws.login(id, pw, done)); }
        /// <summary>
        /// Reports the server's view of the session, not any local flag.
        /// </summary>
        bool Valid()
        {
            bool ok = false;
            Send(done => Ws.isValidSession((c, v) => { ok = v; done(c); }));
            return ok;
        }

        [Fact]
        public void LoginKeepsASessionUntilLogout()
        {
            // A wrong password gives no_matched_user and leaves no session.
            Assert.Equal(Code.no_matched_user, Login("hero", "wrong"));
            Assert.False(Valid());
            Assert.Equal(Code.success, Login("hero", "hero123"));
            Assert.Equal(5000f, User.gold);
            Assert.Equal(new[] { MONSTER_ID.treeman1, MONSTER_ID.archer }, User.monsters);
            Assert.True(Valid());
            // The level is set to zero locally so that getBase is seen to reload 3 from the
            // server.
            User.level = 0;
            Assert.Equal(Code.success, Send(done => Ws.getBase(done)));
            Assert.Equal(3, User.level);
            Assert.Equal(Code.success, Send(done => Ws.logout(done)));
            Assert.False(Valid());
            // After logout the server refuses account calls with no_sess_value.
            Assert.Equal(Code.no_sess_value, Send(done => Ws.getBase(done)));
        }

        [Fact]
        public void GuestEnrollsIntoARegisteredAccount()
        {
            Assert.Equal(Code.success, Send(done => Ws.loginGuest("pw", done)));
            Assert.Equal(1, User.is_guest);
            // An ID that is already taken gives dup_id; a new ID turns the guest into a registered
            // account whose login then works.
            Assert.Equal(Code.dup_id, Send(done => Ws.enroll("hero", "pw", "Newbie", done)));
            Assert.Equal(Code.success, Send(done => Ws.enroll("newbie", "secret", "Newbie", done)));
            Assert.Equal(0, User.is_guest);
            Assert.Equal(Code.success, Login("newbie", "secret"));
            Assert.Equal("Newbie", User.name);
        }

        [Fact]
        public void OldLoginIsEnrolledOnce()
        {
            // The old-login check needs both m_no "5" and the matching ID. After enrolment, the
            // same check reports already_registed_old_id.
            Assert.Equal(Code.no_matched_user, Send(done => Ws.checkOldLogin("5", "someone", done)));
            Assert.Equal(Code.success, Send(done => Ws.checkOldLogin("5", "olduser", done)));
            Assert.Equal(Code.success, Send(done => Ws.enrollOldLogin("5", "olduser", "newpw", done)));
            Assert.Equal("Old Timer", User.name);
            Assert.True(Valid());
            Assert.Equal(Code.already_registed_old_id, Send(done => Ws.checkOldLogin("5", "olduser", done)));
        }

        [Fact]
        public void HelperSendsQueryValuesWhole()
        {
            Login("hero", "hero123");
            // The space and "&" must reach the server as part of the value; the name read back
            // with getBase shows it arrived whole.
            var data = new Dictionary<string, string> { { "name", "Hero & Co" } };
            Assert.Equal(Code.success, Send(done => WWWHelper.Instance.get(API_PATH.change_name, (j, c) => done(c), data)));
            Send(done => Ws.getBase(done));
            Assert.Equal("Hero & Co", User.name);
            Assert.Equal(Code.success, Send(done => WWWHelper.Instance.post(API_PATH.logout, (j, c) => done(c))));
            Assert.False(Valid());
        }

        [Fact]
        public void NamesAreUnique()
        {
            Login("hero", "hero123");
            // On dup_name the local name is left unchanged.
            Assert.Equal(Code.dup_name, Send(done => Ws.setName("Rival", done)));
            Assert.Equal("Hero", User.name);
            Assert.Equal(Code.success, Send(done => Ws.setName("Hero Two", done)));
            Assert.Equal("Hero Two", User.name);
        }

        /// <summary>
        /// Returns the enforce reply passed with the status, or null if none came.
        /// </summary>
        EnforceIno Enforce(System.Action<System.Action<Code, EnforceIno>> call)
        {
            EnforceIno info = null;
            Send(done => call((c, i) => { info = i; done(c); }));
            return info;
        }

        [Fact]
        public void EnforceChargesTheTablesCostAndRaisesTheLevel()
        {
            Login("hero", "hero123");
            // Hero starts with 5000 gold. Raising treeman2 from 1 to 2 costs 200 (leaving 4800).
            // The fireball reports need_gold 300, and after the stone the balance is 4400.
            var monster = Enforce(done => Ws.enforce(MONSTER_ID.treeman2, done));
            Assert.True(monster.is_levelup);
            Assert.Equal(2, User.treeman2);
            Assert.Equal(4800f, User.gold);
            var skill = Enforce(done => Ws.enforce(SKILL_ID.fireball, done));
            Assert.Equal(300f, skill.need_gold);
            Assert.Equal(2, User.fireball);
            var stone = Enforce(done => Ws.enforce(STONE_ID.mp_stone, done));
            Assert.Equal(1, stone.level);
            Assert.Equal(4400f, User.gold);
            // Owning no troll2, enforce opens it at level 1 with a reply gold of 400. troll1 then
            // fails, with no level-up, and stays at 0.
            var open = Enforce(done => Ws.enforce(MONSTER_ID.troll2, done));
            Assert.Equal(1, User.troll2);
            Assert.Equal(400f, open.gold);

            var broke = Enforce(done => Ws.enforce(MONSTER_ID.troll1, done));
            Assert.False(broke.is_levelup);
            Assert.Equal(0, User.troll1);
        }

        [Fact]
        public void ProgressAndGoldAreStored()
        {
            Login("hero", "hero123");
            // Gold ends at 6450, which is 6000 from this save plus 250 from dice and 200 from the
            // ad.
            Assert.Equal(Code.success, Send(done => Ws.saveStage(6000f, 100f, 4, 12f, 4, true, done)));
            float delta = 0;
            Assert.Equal(Code.success, Send(done => Ws.saveDice(250f, (c, d) => { delta = d; done(c); })));
            Assert.Equal(250f, delta);
            Assert.Equal(Code.success, Send(done => Ws.saveAD((c, d) => { delta = d; done(c); })));
            Assert.Equal(200f, delta);
            Assert.Equal(Code.success, Send(done => Ws.saveRate(1, done)));
            Assert.Equal(Code.success, Send(done => Ws.saveMonsters(new List<MONSTER_ID> { MONSTER_ID.archer }, done)));
            Assert.Equal(Code.success, Send(done => Ws.savePVPMonster(new List<MONSTER_ID> { MONSTER_ID.archer, MONSTER_ID.treeman1, MONSTER_ID.treeman2 }, done)));
            Send(done => Ws.getBase(done));
            Assert.Equal(new object[] { 6450f, 4, 12f, 4, 1 }, new object[] { User.gold, User.level, User.exp, User.open_stage, User.rate_flag });
            Assert.Equal(new[] { MONSTER_ID.archer }, User.monsters);
            Assert.Equal(MONSTER_ID.archer, User.pvp_monsters[0]);
        }

        [Fact]
        public void MatchesMoveTheLadderAndShowInHistoryAndRank()
        {
            Login("hero", "hero123");
            UserInfo rival = null;
            Send(done => Ws.getPVPOpponent((u, c) => { rival = u; done(c); }));
            Assert.Equal("Rival", rival.name);
            Send(done => Ws.getPVPRevenge(2, (u, c) => { rival = u; done(c); }));
            Assert.Equal(2, rival.m_no);
            // Hero wins 3 - 1 against Rival. Ladders move by 10: hero from 1020 to 1030 and Rival
            // from 990 to 980. The new match is listed before the stored one.
            Assert.Equal(Code.success, Send(done => Ws.addPVP(2, true, false, 3, 1, done)));

            List<PVPRecord> history = null;
            Send(done => Ws.getPVPHistory((list, c) => { history = list; done(c); }));
            Assert.Equal(2, history.Count);
            Assert.Equal(new object[] { 1, 3, 1, "Rival", 1030, 980 }, new object[] { history[0].win_flag, history[0].win, history[0].lose, history[0].pvp_name, history[0].ladder, history[0].pvp_ladder });
            Assert.Equal(MONSTER_ID.sword, history[0].pvp_monsters[1].id);

            List<PVPRank> rank = null;
            int left = 0;
            Assert.Equal(Code.success, Send(done => Ws.getPVPRank((c, r, s) => { rank = r; left = s; done(c); })));
            Assert.Equal("Hero", rank.First().name);
            Assert.Equal("Rival", rank.Last().name);
            Assert.Equal(3, rank[0].monsters.Count);
            // The seconds left must fall between 1 and one week (604800).
            Assert.InRange(left, 1, 7 * 24 * 3600);
        }

        [Fact]
        public void NoReceiptPassesThePurchaseCheck()
        {
            Login("hero", "hero123");
            // A receipt without payload fails the purchase check and leaves gold at 5000.
            Assert.Equal(Code.not_passed_iap_validation, Send(done => Ws.purchase(ITEM_ID_GROUP.gold_1, "{\"Store\":\"GooglePlay\"}", done)));
            Assert.Equal(5000f, User.gold);
        }

        public void Dispose() { play.Dispose(); }
    }
}
