/*
 * Covers the PVP flow on top of the Play accounts: log in as hero, open PVPPanel, then read
 * history rows, start a revenge or a normal match, pick cards and view the ranking. Other tests
 * load the pvp scene directly to drive its camera and result panel. The remaining two tests load
 * the MFDataParseTest and MFServerTest check scenes and the inventory scene. Most values asserted
 * here follow from the hero and Rival rows and the one stored match in Play.Accounts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The PVP menu, the "pvp" scene, and the check and example scripts' scenes.</summary>
    public class PvpTests : IDisposable
    {
        /// <summary>
        /// Path prefixes; Pvp is the PVP panel under the UI camera.
        /// </summary>
        const string Cam = "UI Root/Camera/", Pvp = Cam + "PVPPanel/";
        readonly Play play = new Play();

        [Fact]
        public void HistoryRowsShowEachMatchAndRevengeOpensCardSelection()
        {
            play.Login().Do("open " + Cam + "PVPPanel");
            string row = Pvp + "History/HistoryRow/";
            // The row comes from the stored match. Hero lost 1 - 2, and the ladders of 1020 and
            // 990 are shown with thousands separators; the date text ends in "days  ago" with two
            // spaces.
            Assert.EndsWith("days  ago", play.Text(row + "Date"));
            Assert.Equal(new[] { "DEFEAT", "1  -  2", "Hero", "1,020", "Rival", "990" },
                new[] { "Status", "Score", "MyName", "MyLadder", "EnemyName", "EnemyLadder" }.Select(n => play.Text(row + n)));
            Assert.Equal(Color.red, play.Find(row + "Status").GetComponent<UILabel>().color);
            Assert.Equal(new[] { "treeman1", "lv.2", "sword", "lv.2" }, new[] { "MySlot1", "MySlot1/Level", "EnemySlot1", "EnemySlot1/Level" }
                .Select(n => play.Find(row + n).GetComponent<UIWidget>() is UISprite s ? s.spriteName : play.Text(row + n)));
            play.Do("click " + row + "Revenge");
            // Revenge copies the match's revenge_flag (1) and the opponent's m_no (2) into
            // pvpSelectedInfo.
            Assert.Equal(new[] { 1, 2 }, new[] { AccountManager.Instance.pvpSelectedInfo.revenge_flag, AccountManager.Instance.pvpSelectedInfo.pvp_m_no });
            string sub = Pvp + "PVPSubPanel/";
            Assert.Equal("Drag & Drop down 3 monster cards you have", play.Faded(sub.TrimEnd('/')).Single());
            // Top lists the owned cards not in the saved line-up. Hero owns treeman1, treeman2,
            // archer and magic3, and saves the first three, so only magic3 ("Storm Mage") is on
            // top while Bottom holds the three saved cards.
            Assert.Equal(new[] { "Storm Mage" }, play.Find(sub + "Top").transform.Cast<Transform>().Select(t => t.GetComponent<PVPMonsterCardRow>().name_lbl.text));
            Assert.Equal(3, play.Find(sub + "Bottom").transform.childCount);
            // The match finishes within 30 s. Back on the menu the history has two rows, and the
            // second row shows no Revenge button.
            play.Do("click " + sub + "Play", "wait 30", "click " + Cam + "PVPResultPanel/Home", "open " + Cam + "PVPPanel");
            Assert.Equal(2, play.Find(Pvp + "History").transform.childCount);
            Assert.False(play.Active(Pvp + "History/HistoryRow#2/Revenge"));
        }

        [Fact]
        public void MatchFightsBothLineUpsAndSavesTheResult()
        {
            play.Login().Do("open " + Cam + "PVPPanel", "click " + Pvp + "Play", "click " + Pvp + "PVPSubPanel/Play", "wait 0.1");
            // Allies come from hero's PVP line-up, in order. Enemy hp comes from Rival's treeman1,
            // sword and magic1; the tag name "enermy" is used as spelled.
            Assert.Equal(new[] { "Tree Man", "Big Tree Man", "Archer" }, GameObject.FindGameObjectsWithTag("ally").Select(a => a.name));
            Assert.Equal(new[] { 45, 50, 22 }, GameObject.FindGameObjectsWithTag("enermy").Select(e => e.GetComponent<MonsterAI>().hp));
            // The first two AudioSources on PVPManager have played the PVP music and the start
            // sound.
            Assert.Equal(new[] { "pvp_bgm", "pvp_start" }, play.Find("PVPManager").GetComponents<AudioSource>().Take(2).Select(s => s.lastPlayed.name));
            play.Do("wait 30");
            Assert.Equal("Defeated by Rival !", play.Text(Cam + "PVPResultPanel/Detail"));
            play.Do("click " + Cam + "PVPResultPanel/Home", "open " + Cam + "PVPPanel");
            string row = Pvp + "History/HistoryRow/";
            // After the loss each ladder moves by 10: hero goes from 1020 to 1010 and Rival from
            // 990 to 1000. The row for this new match shows no Revenge button.
            Assert.Equal(new[] { "DEFEAT", "Hero", "1,010", "Rival", "1,000" }, new[] { "Status", "MyName", "MyLadder", "EnemyName", "EnemyLadder" }.Select(n => play.Text(row + n)));
            Assert.Equal("3", play.Text(row + "Score").Split('-')[1].Trim());
            Assert.False(play.Active(row + "Revenge"));
        }

        [Fact]
        public void NoOpponentTellsSoAndGoesBackToTheMenu()
        {
            play.Login().Do("open " + Cam + "PVPPanel", "click " + Pvp + "Play");
            // With the server stopped before Play is clicked, no opponent can be fetched; the
            // message box's Button1 then goes back to the menu scene.
            play.Server.Dispose();
            play.Do("click " + Pvp + "PVPSubPanel/Play");
            Assert.Equal("No opponent found", play.Message);
            play.Do("click " + Cam + "SystemMessage/MessagePanel/Button1");
            Assert.Equal("menu", Engine.SceneName);
        }

        [Fact]
        public void CardSelectionNeedsThreeCardsAndSavesAChangedLineUp()
        {
            play.Login().Do("open " + Cam + "PVPPanel", "click " + Pvp + "Play");
            Assert.Equal(0, AccountManager.Instance.pvpSelectedInfo.revenge_flag);
            string sub = Pvp + "PVPSubPanel/";
            // Dragging the Top card down leaves four cards in Bottom, so Play refuses with
            // "Please, select 3 cards".
            play.Do("drag " + sub + "Top/MonsterCardRow " + sub + "Bottom", "click " + sub + "Play");
            Assert.Equal("Please, select 3 cards", play.Faded(sub.TrimEnd('/')).Last());
            // Moving the first Bottom card (treeman1) back up leaves treeman2, archer and magic3.
            play.Do("drag " + sub + "Bottom/MonsterCardRow#1 " + sub + "Top");
            // Logging out behind the UI makes the line-up save fail. Settle lets the logout finish
            // first; the failure then shows "Please, try again." and goes back to the menu.
            WWWSender.Instance.logout(c => { });
            play.Host.Settle();
            play.Do("click " + sub + "Play");
            Assert.Equal("Please, try again.", play.Faded(sub.TrimEnd('/')).Last());
            Assert.Equal("menu", Engine.SceneName);
            // The same steps after logging in again save the line-up and open the pvp scene.
            play.Do("scene login").Login().Do("open " + Cam + "PVPPanel", "click " + Pvp + "Play", "drag " + sub + "Top/MonsterCardRow " + sub + "Bottom",
                "drag " + sub + "Bottom/MonsterCardRow#1 " + sub + "Top", "click " + sub + "Play");
            Assert.Equal("pvp", Engine.SceneName);
            Assert.Equal(new[] { MONSTER_ID.treeman2, MONSTER_ID.archer, MONSTER_ID.magic3 }, AccountManager.Instance.userInfo.pvp_monsters);
        }

        [Fact]
        public void CardSelectionWithoutASavedLineUpListsEveryCardAbove()
        {
            play.Login();
            // With no saved line-up, all four owned cards go to Top and Bottom stays empty.
            AccountManager.Instance.userInfo.pvp_monsters = null;
            play.Do("open " + Cam + "PVPPanel", "click " + Pvp + "Play");
            Assert.Equal(4, play.Find(Pvp + "PVPSubPanel/Top").transform.childCount);
            Assert.Equal(0, play.Find(Pvp + "PVPSubPanel/Bottom").transform.childCount);
        }

        [Fact]
        public void RankingListsPlayersByLadder()
        {
            play.Login().Do("open " + Cam + "PVPPanel", "click " + Pvp + "Rank");
            string row = Pvp + "PVPRankPanel/Grid/RankRow#";
            // Row 1 is hero, the highest ladder at 1020. Its second slot is treeman2 at level 1;
            // Rival is in row 5.
            Assert.Equal(new[] { "1", "Hero", "1,020", "1" }, new[] { "1/Rank", "1/Name", "1/Ladder", "1/Slot2/Level" }.Select(n => play.Text(row + n)));
            Assert.Equal("treeman2", play.Find(row + "1/Slot2").GetComponent<UISprite>().spriteName);
            Assert.Equal("Rival", play.Text(row + "5/Name"));
        }

        [Fact]
        public void PvpCameraFollowsItsSticksAndHomeGoesToTheMenu()
        {
            // Pushing the left stick forward briefly moves the camera past z 1. The right stick
            // along x then turns its yaw to between 1 and 90 degrees.
            play.Login().Do("scene pvp", "stick " + Cam + "JoystickLeft 0 0.5", "wait 0.1", "stick " + Cam + "JoystickLeft 0 0");
            var eye = play.Find("Main Camera").transform;
            Assert.True(eye.position.z > 1f);
            play.Do("stick " + Cam + "JoystickRight 2 0", "wait 0.1", "stick " + Cam + "JoystickRight 0 0");
            Assert.InRange(eye.eulerAngles.y, 1f, 90f);
            play.Do("open " + Cam + "PVPResultPanel", "click " + Cam + "PVPResultPanel/Home");
            Assert.Equal("menu", Engine.SceneName);
        }

        [Fact]
        public void ResultPanelTellsWinOrLossWithItsSounds()
        {
            play.Do("scene pvp", "open " + Cam + "PVPResultPanel");
            var panel = play.Find(Cam + "PVPResultPanel").GetComponent<PVPResultPanel>();
            var sounds = play.Find("PVPManager").GetComponents<AudioSource>();
            // The second argument chooses win or loss. A win shows "Winner!" with a two-space
            // detail, plays the third source, and after 1.5 s has played pvp_gold on the fifth
            // source, which has since stopped.
            panel.set(new UserInfo { name = "Rival" }, true);
            Assert.Equal(new[] { "Winner!", "Defeated Rival  !" }, new[] { "Title", "Detail" }.Select(n => play.Text(Cam + "PVPResultPanel/" + n)));
            Assert.True(sounds[2].isPlaying);
            play.Do("wait 1.5");
            Assert.Equal("pvp_gold", sounds[4].lastPlayed.name);
            Assert.False(sounds[4].isPlaying);
            panel.set(new UserInfo { name = "Rival" }, false);
            Assert.Equal(new[] { "You lose", "Defeated by Rival !" }, new[] { "Title", "Detail" }.Select(n => play.Text(Cam + "PVPResultPanel/" + n)));
        }

        [Fact]
        public void CheckScenesLogTheMonsterTableAndARefusedPurchase()
        {
            // The check scenes write to Console, which Play captures in Log.
            play.Do("scene MFDataParseTest");
            Assert.Contains("id:troll2, name:Troll King, level:5, att:40, hp:300", play.Log);
            play.Do("scene MFServerTest");
            Assert.Contains("[TEST] purchase", play.Log);
            Assert.Contains("Error: 구매 실패!!", play.Log);
        }

        [Fact]
        public void InventoryEquipsKnownItemsAndSlotsSwapWithTheHeldItem()
        {
            play.Do("scene inventory");
            // An unknown item ID 99 only logs a warning. Once the scene has started, EquipItems is
            // no longer on Character.
            Assert.Contains("Warning: Can't resolve the item ID of 99", play.Log);
            Assert.Null(play.Find("Character").GetComponent<EquipItems>());
            Assert.Contains("Sword (level", play.Text(Cam + "Weapon/Label"));
            Assert.Equal("", play.Text(Cam + "Body/Label"));
            // Clicking a slot swaps its item with the held one: the Sword leaves Weapon, then
            // Shield shows a shield, and clicking Weapon again puts the Sword back.
            play.Do("click " + Cam + "Weapon", "click " + Cam + "Shield");
            Assert.Equal("", play.Text(Cam + "Weapon/Label"));
            Assert.Contains("Shield", play.Text(Cam + "Shield/Label"));
            play.Do("click " + Cam + "Weapon");
            Assert.Contains("Sword", play.Text(Cam + "Weapon/Label"));
            var equipment = play.Find("Character").GetComponent<InvEquipment>();
            equipment.Replace(InvBaseItem.Slot.Body, null);
            // Body is emptied, then random items are drawn until one lands in Body. The cap of 40
            // clicks stops the loop if none does.
            for (int i = 0; i < 40 && equipment.GetItem(InvBaseItem.Slot.Body) == null; i++) play.Do("click " + Cam + "RandomItem");
            Assert.Contains("Armor", play.Text(Cam + "Body/Label"));
        }

        public void Dispose() { play.Dispose(); }
    }
}
