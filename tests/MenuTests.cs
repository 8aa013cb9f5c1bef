/*
 * Drives the login and menu scenes through a Play helper that takes player-like commands ("click",
 * "type", "open", "close", "wait", "pause", "resume") with scene paths, then checks labels, faded
 * prompts, popup messages, scene names and the shared AccountManager data. xUnit builds a new
 * instance for each test, so each test starts with its own Play, logs in as needed and releases it
 * in Dispose. Server round trips that happen outside a click are finished by calling
 * play.Host.Settle before reading userInfo, so assertions see the applied reply.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The login form and the menu's jobs, typed as a player would from the start.</summary>
    public class MenuTests : System.IDisposable
    {
        /// <summary>
        /// Msg ends with a slash so button names append directly, and TrimEnd('/') turns it back
        /// into the panel's own path.
        /// </summary>
        const string Cam = "UI Root/Camera/", Form = Cam + "LoginForm", Msg = Cam + "SystemMessage/MessagePanel/";
        readonly Play play = new Play();

        [Fact]
        public void LoginFormChecksItsFieldsAndOpensTheMenu()
        {
            // The first click has both fields empty and the second has only the ID, so the
            // assertion expects the ID prompt from the first and the password prompt from the
            // second, in that order.
            play.Do("click " + Form + "/LoginButton", "type " + Form + "/ID hero", "click " + Form + "/LoginButton");
            Assert.Equal(new[] { "Input your ID", "Input your Password" }, play.Faded(Form));
            play.Login("hero", "wrong");
            Assert.Equal("Check your ID and Password", play.Faded(Form).Last());
            // Login with no arguments is the account whose card shows 5,000 gold, with a thousands
            // separator, and level 3.
            play.Login();
            Assert.Equal("menu", Engine.SceneName);
            Assert.Equal("5,000", play.Text(Cam + "UserCard/Gold"));
            Assert.Equal("LV. 3", play.Text(Cam + "UserCard/Level"));
        }

        [Fact]
        public void UserInfoShowsStatsRenamesAndLogsOut()
        {
            play.Login().Do("open " + Cam + "UserInfoPanel");
            string p = Cam + "UserInfoPanel/";
            Assert.Equal(new[] { "LV. 3", "140 (+10)", "12 (+2)", "3 OPEN SLOTS", "hero" }, new[] { "Level", "HP", "ATT", "Slots", "ID" }.Select(n => play.Text(p + n)));
            Assert.Equal(35, play.Find(p + "HPBar").GetComponent<UIWidget>().width);
            // The register button stays hidden for an account that is already registered, unlike
            // the guest account in the sign-up test.
            Assert.False(play.Active(p + "RegistButton"));
            // The value after the path is only whitespace, and the message panel must stay hidden,
            // so a blank name is refused before any popup appears.
            play.Do("click " + p + "RenameButton", "type " + p + "RenameFormPanel/Name  ", "click " + p + "RenameFormPanel/Submit");
            Assert.False(play.Active(Msg.TrimEnd('/')));
            play.Do("type " + p + "RenameFormPanel/Name Rival", "click " + p + "RenameFormPanel/Submit");
            Assert.Equal("Failed!", play.Message);
            // Button1 dismisses the popup, and the rename form is reopened before the second
            // attempt.
            play.Do("click " + Msg + "Button1", "click " + p + "RenameButton", "type " + p + "RenameFormPanel/Name Hero Two", "click " + p + "RenameFormPanel/Submit");
            Assert.Equal("Done!", play.Message);
            play.Do("click " + Msg + "Button1", "click " + p + "LogoutButton");
            Assert.Equal("Are you sure?", play.Message);
            // Logout first asks "Are you sure?", and only Button2 confirms and returns to the
            // login scene.
            play.Do("click " + Msg + "Button2");
            Assert.Equal("login", Engine.SceneName);
            play.Login("rival", "rival123").Do("open " + Cam + "UserInfoPanel");
            // The second account shows 4 open slots against 3 for the first, so the panel reflects
            // the account logged in after the relogin.
            Assert.Equal("4 OPEN SLOTS", play.Text(p + "Slots"));
        }

        [Fact]
        public void GuestSignsUpAfterTheFormsChecks()
        {
            play.Login("guest3", "guest3pw").Do("open " + Cam + "UserInfoPanel", "click " + Cam + "UserInfoPanel/RegistButton");
            string r = Cam + "UserInfoPanel/RegistFormPanel";
            // Each Submit yields one faded prompt in order: "guest" refused as a name, then the ID
            // missing after "Newbie", then the retype missing after ID and password, then pw2 not
            // matching pw1. The last Submit passes the form and gets the server's reply that hero
            // is taken.
            play.Do("type " + r + "/Name guest", "click " + r + "/Submit", "type " + r + "/Name Newbie", "click " + r + "/Submit",
                "type " + r + "/ID hero", "type " + r + "/Password pw1", "click " + r + "/Submit",
                "type " + r + "/Retype pw2", "click " + r + "/Submit", "type " + r + "/Retype pw1", "click " + r + "/Submit");
            Assert.Equal(new[] { "INPUT YOUR NAME \n('guest' is not allowed)", "Type your ID", "Confirm your Password", "Passwords are not matched" }, play.Faded(r));
            Assert.Equal("hero is already registed", play.Message);
            // Retrying with an unused ID goes to the login scene with that ID already in the form,
            // so only the password needs typing.
            play.Do("click " + Msg + "Button1", "type " + r + "/ID newbie", "click " + r + "/Submit");
            Assert.Equal("login", Engine.SceneName);
            Assert.Equal("newbie", play.Find(Form + "/ID").GetComponent<UIInput>().value);
            play.Do("type " + Form + "/Password pw1", "click " + Form + "/LoginButton");
            Assert.Equal("menu", Engine.SceneName);
        }

        [Fact]
        public void MonsterCardsOpenLevelEquipAndSaveTheLineUp()
        {
            play.Login().Do("open " + Cam + "MonsterPanel");
            string card = Cam + "MonsterPanel/Grid/MonsterCard#";
            // Card 3 is not yet owned ("Open card") and card 8 is at its maximum, so its level
            // button is hidden.
            Assert.Equal(new[] { "Level 2", "Level 1", "Open card", "MAX LEVEL" }, new[] { 1, 2, 3, 8 }.Select(i => play.Text(card + i + "/Level")));
            Assert.False(play.Active(card + "8/LevelButton"));
            play.Do("click " + card + "3/LevelButton");
            Assert.Equal("Level up Successed!", play.Message);
            // Card 7's result is dismissed unchecked; the next check shows card 3 opened at Level
            // 1.
            play.Do("click " + Msg + "Button1", "click " + card + "7/LevelButton", "click " + Msg + "Button1");
            Assert.Equal("Level 1", play.Text(card + "3/Level"));
            play.Do("click " + card + "9/LevelButton");
            Assert.Equal("Not enough gold", play.Message);
            // Button3 on the not-enough-gold popup leads to the store panel.
            play.Do("click " + Msg + "Button3");
            Assert.True(play.Active(Cam + "StorePanel"));

            play.Do("close " + Cam + "StorePanel", "click " + card + "2/Equip", "click " + card + "3/Equip");
            Assert.StartsWith("Slot is already full (3/3)", play.Message);
            // The refused equip leaves card 3's toggle off again.
            Assert.False(play.Find(card + "3/Equip").GetComponent<UIToggle>().value);
            play.Do("click " + Msg + "Button1", "click " + card + "4/Equip", "click " + Cam + "MonsterPanel/Close");
            Assert.False(play.Active(Cam + "MonsterPanel"));
            // Emptying the local list before getBase means the final assertion can only pass with
            // the line-up the server returns, which shows Close saved it.
            AccountManager.Instance.userInfo.monsters.Clear();
            WWWSender.Instance.getBase(c => { });
            play.Host.Settle();
            Assert.Equal(new[] { MONSTER_ID.treeman1, MONSTER_ID.treeman2 }, AccountManager.Instance.userInfo.monsters);
        }

        [Fact]
        public void SkillsLevelWithGoldAndAreBoughtThroughTheStore()
        {
            play.Login().Do("open " + Cam + "SkillPanel");
            string card = Cam + "SkillPanel/Grid/SkillCard#";
            Assert.Equal(new[] { "Level 1", "300 GOLD", "+ ATT 10 %" }, new[] { "Level", "Gold", "Detail" }.Select(n => play.Text(card + "1/" + n)));
            play.Do("click " + card + "1/LevelButton", "click " + Msg + "Button1");
            Assert.Equal("Level 2", play.Text(card + "1/Level"));
            Assert.Equal("Need to buy", play.Text(card + "2/Level"));
            // The Sdk stub declines every purchase unless paymentsAccepted is set, so the log
            // shows the failure and fireball2 stays 0.
            play.Do("click " + card + "2/LevelButton");
            Assert.Contains("[IAP] fireball_2 failed", play.Log);
            Assert.Equal(0, AccountManager.Instance.userInfo.fireball2);
            Assert.Equal("Need to buy", play.Text(card + "2/Level"));
        }

        [Fact]
        public void StonesLevelUpUntilTheGoldRunsOut()
        {
            play.Login("rival", "rival123").Do("open " + Cam + "StonePanel");
            string card = Cam + "StonePanel/Grid/StoneCard#";
            Assert.Equal(new[] { "Red Stone", "Level 0", "HP Max +0", "100 GOLD" }, new[] { "Title", "Level", "Detail", "GoldButton/Gold" }.Select(n => play.Text(card + "1/" + n)));
            // Level 0 to 1 costs the shown 100 gold and raises HP Max by 10; the rival account's
            // gold is expected to fall short for stone 2 afterwards.
            play.Do("click " + card + "1/GoldButton", "click " + Msg + "Button1");
            Assert.Equal(new[] { "Level 1", "HP Max +10" }, new[] { "Level", "Detail" }.Select(n => play.Text(card + "1/" + n)));
            play.Do("click " + card + "2/GoldButton");
            Assert.Equal("Not enough gold", play.Message);
        }

        [Fact]
        public void StoreShowsPricesAndGivesAdGold()
        {
            play.Login().Do("open " + Cam + "StorePanel");
            string content = Cam + "StorePanel/Content/";
            Assert.Equal(new[] { "1000", "KRW   1,100" }, new[] { "Name", "Price" }.Select(n => play.Text(content + "gold_1/" + n)));
            // The store content is expected to hold five entries.
            Assert.Equal(5, play.Find(content.TrimEnd('/')).transform.childCount);
            play.Do("click " + content + "gold_1");
            Assert.Contains("[IAP] gold_1 failed", play.Log);
            // The ad stub reports Finished at once, yet the reward popup is only expected after
            // waiting 3.5 seconds, and the card shows 5,000 + 150 = 5,150 only after a further 2.5
            // seconds.
            play.Do("click " + content + "AD", "wait 3.5");
            Assert.Equal("Got 150 gold", play.Message);
            play.Do("click " + Msg + "Button1", "wait 2.5");
            Assert.Equal("5,150", play.Text(Cam + "UserCard/Gold"));
        }

        [Fact]
        public void StageSelectCentresOnTheChosenOpenStage()
        {
            play.Login();
            // The stored stage is set after login but before the panel opens, so the panel reads 7
            // when it opens. Rows 4 and 5 are locked with empty labels, and the view is expected
            // to centre on row 3, the last numbered row.
            PlayerPrefs.SetInt("curStage", 7);
            play.Do("open " + Cam + "StagePanel", "wait 0.2");
            string row = Cam + "StagePanel/ScrollView/Grid/StageRow#";
            Assert.Equal(new[] { "1", "2", "3", "", "" }, Enumerable.Range(1, 5).Select(i => play.Text(row + i + "/Level")));
            Assert.True(play.Active(row + "4/Lock"));
            Assert.Equal(play.Find(row + "3"), play.Find(Cam + "StagePanel/ScrollView/Grid").GetComponent<UICenterOnChild>().centeredObject);
            // A locked row plays the negative sound and leaves the scene on the menu.
            play.Do("click " + row + "5");
            Assert.Equal("btn_negative", play.Find(Cam + "MenuGameManager").GetComponent<AudioSource>().lastPlayed.name);
            Assert.Equal("menu", Engine.SceneName);
            play.Do("click " + row + "2");
            Assert.Equal("STAGE 2", play.Text(Cam + "StageSprite/Label"));
        }

        [Fact]
        public void APaidPurchaseStillNeedsAValidReceipt()
        {
            play.Login().Do("open " + Cam + "StorePanel");
            // With payments accepted, the stub hands over its own receipt, and the purchase is
            // still expected to fail with gold unchanged at 5,000.
            UnityEngine.Purchasing.UnityPurchasing.paymentsAccepted = true;
            play.Do("click " + Cam + "StorePanel/Content/gold_4");
            Assert.Equal("PURCASED FAILED!", play.Message);
            Assert.Equal(5000f, AccountManager.Instance.userInfo.gold);
        }

        [Fact]
        public void SettingsSwitchTheMusicAndEffects()
        {
            play.Login();
            var music = play.Find(Cam + "MenuGameManager/Music").GetComponent<AudioSource>();
            var sfx = play.Find(Cam + "MenuGameManager").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            play.Do("open " + Cam + "SettingPanel", "click " + Cam + "SettingPanel/MusicOn");
            // Clicking MusicOn stores bgmFlag 1 and stops the music, so 1 means off. The MusicOff
            // button then appears to switch it back.
            Assert.Equal(1, PlayerPrefs.GetInt("bgmFlag"));
            Assert.False(music.isPlaying);
            Assert.True(play.Active(Cam + "SettingPanel/MusicOff"));
            play.Do("click " + Cam + "SettingPanel/MusicOff");
            Assert.True(music.isPlaying);
            play.Do("click " + Cam + "SettingPanel/SfxOn");
            Assert.Equal(1, PlayerPrefs.GetInt("sfxFlag"));
            // Clearing lastPlayed after sfxFlag is set to 1 lets the check show that opening and
            // closing the store makes no sound.
            sfx.lastPlayed = null;
            play.Do("open " + Cam + "StorePanel", "click " + Cam + "StorePanel/Close");
            Assert.Null(sfx.lastPlayed);
        }

        [Fact]
        public void RatingSavesTheFlagAndOpensTheStorePage()
        {
            play.Login().Do("open " + Cam + "RatePanel", "click " + Cam + "RatePanel/Rate");
            // The OpenURL stub only writes "OpenURL: " plus the address to the log, which is what
            // is searched here.
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details", play.Log);
            Assert.False(play.Active(Cam + "RatePanel"));
            WWWSender.Instance.getBase(c => { });
            play.Host.Settle();
            // Reloading the account shows the server stored rate_flag 1.
            Assert.Equal(1, AccountManager.Instance.userInfo.rate_flag);
        }

        [Fact]
        public void ResumeWithoutASessionGoesToLogin()
        {
            play.Login().Do("pause", "resume");
            Assert.Equal("menu", Engine.SceneName);
            WWWSender.Instance.logout(c => { });
            play.Host.Settle();
            // After a server-side logout, the same pause and resume that left the menu in place
            // now sends the player to login.
            play.Do("pause", "resume");
            Assert.Equal("login", Engine.SceneName);
        }

        public void Dispose() { play.Dispose(); }
    }
}
