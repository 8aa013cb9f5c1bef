/*
 * Drives the stage scene. Stage logs in as hero, opens the stage list and clicks a row, then
 * asserts the scene is "stage". Each test then uses host commands together with direct access to
 * components. Near disables one enemy's AI and places it on the z axis, so that reach checks do
 * not depend on movement; Kill sends a 9999-damage hit. Many expected numbers follow from hero's
 * saved state in Play.Accounts, such as level 3, 40 exp, open_stage 3, the treeman1 and archer
 * cards, and 5000 gold.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The stage's jobs, from a stage row of the menu on.</summary>
    public class StageTests : IDisposable
    {
        const string Cam = "UI Root/Camera/";
        readonly Play play = new Play();
        /// <summary>
        /// Looked up anew on each use, so it still finds the player after a replay.
        /// </summary>
        PlayerCtrl Pc { get { return play.Find("Player").GetComponent<PlayerCtrl>(); } }
        static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("enermy"); } }
        static int Hp(GameObject go) { return go.GetComponent<InfoSender>().getHP(); }

        void Stage(int row)
        {
            play.Login().Do("open " + Cam + "StagePanel", "click " + Cam + "StagePanel/ScrollView/Grid/StageRow#" + row);
            Assert.Equal("stage", Engine.SceneName);
        }
        /// <summary>
        /// Picks the first enemy found; tests call it only once enemies exist.
        /// </summary>
        static GameObject Near(float z)
        {
            var enemy = Enemies.First();
            enemy.GetComponent<MonsterAI>().enabled = false;
            enemy.transform.position = new Vector3(0, 0, z);
            return enemy;
        }
        /// <summary>
        /// The first number of the hit array is the damage; 9999 is meant to kill anything.
        /// </summary>
        static void Kill(GameObject go) { go.SendMessage("hit", new[] { 9999, 0 }); }

        [Fact]
        public void StageStartsWithThePlayerCardsLabelMusicAndEnemiesInOrder()
        {
            Stage(2);
            // Cards follow hero's saved monsters in order. After 7 s the five enemies of stage 2
            // have spawned, and EnemyHP shows their total hp with the count in brackets.
            Assert.Equal(new[] { 150, 2 }, new[] { Pc.hp, Pc.dex });
            Assert.Equal(new[] { "treeman1", "archer" }, play.Find(Cam + "Cards").transform.Cast<Transform>().Select(t => t.GetComponentInChildren<UISprite>().spriteName));
            Assert.Equal("STAGE 2", play.Text(Cam + "StageSprite/Label"));
            Assert.Equal("stage_bgm1", play.Find("BGM").GetComponent<AudioSource>().clip.name);
            play.Do("wait 7");
            Assert.Equal(new[] { "Tree Man", "Tree Man", "Big Tree Man", "Big Tree Man", "Archer" }, Enemies.Select(e => e.name));
            Assert.Equal(Enemies.Sum(Hp) + "(5)", play.Text(Cam + "EnemyHP"));
            Assert.Equal(0f, play.Find(Cam + "VS").GetComponent<UISlider>().value);
        }

        [Fact]
        public void JoystickMovesThePlayerTheWayItPoints()
        {
            Stage(1);
            // One second of full forward stick moves the player 8 to 10 units along z; the same
            // along x follows.
            play.Do("stick " + Cam + "Joystick 0 1", "wait 1");
            Assert.InRange(Pc.transform.position.z, 8f, 10f);
            play.Do("stick " + Cam + "Joystick 1 0", "wait 1", "stick " + Cam + "Joystick 0 0");
            Assert.InRange(Pc.transform.position.x, 8f, 10f);
        }

        [Fact]
        public void ComboHurtsWhatIsInReachOfTheBladeAndNothingFarther()
        {
            Stage(1);
            // The wait lets the first enemies spawn before Near picks one.
            play.Do("wait 1.5");
            var enemy = Near(8f);
            play.Do("click " + Cam + "Attack", "wait 0.4");
            // At z 8 the enemy is out of reach and keeps its 30 hp. At 2.5 it is hit and a damage
            // popup appears.
            Assert.Equal(30, Hp(enemy));
            enemy.transform.position = new Vector3(0, 0, 2.5f);
            play.Do("click " + Cam + "Attack", "wait 0.4");
            Assert.InRange(Hp(enemy), 0, 29);
            Assert.NotNull(GameObject.Find("hpDamage(Clone)"));
        }

        [Fact]
        public void BlastSpheresHurtEveryEnemyInside()
        {
            Stage(1);
            play.Do("wait 1.5");
            var enemy = Near(2f);
            // Calls groundFx on Player with "L", spawning the blast with the enemy 2 units away.
            play.Do("call Player groundFx L", "wait 0.1");
            Assert.InRange(Hp(enemy), 0, 29);
        }

        [Fact]
        public void ArrowsHitTheFirstFoeTheyMeetAndGo()
        {
            Stage(1);
            // Card#2 is the archer. It is held still at x 5 with the enemy at (5, 0, 8) as its
            // target, so the arrow flies straight; after 1 s the enemy is hurt and the arrow is
            // gone.
            play.Do("click " + Cam + "Cards/Card#2", "wait 1");
            var archer = GameObject.FindGameObjectsWithTag("ally").Single(a => a.name == "Archer");
            archer.GetComponent<MonsterAI>().enabled = false;
            archer.transform.position = new Vector3(5, 0, 0);
            var enemy = Near(8f);
            enemy.transform.position = new Vector3(5, 0, 8);
            archer.GetComponent<MonsterAI>().targetTm = enemy.transform;
            play.Do("call Archer TriggerArrow", "wait 1");
            Assert.InRange(Hp(enemy), 0, 29);
            Assert.Null(GameObject.Find("Arrow(Clone)"));
        }

        [Fact]
        public void MagicSpendsManaAndFlies()
        {
            Stage(1);
            Assert.False(play.Active(Cam + "Skills/fireball2"));
            play.Do("wait 1.5");
            var enemy = Near(6f);
            int mp = Pc.mp;
            play.Do("click " + Cam + "Skills/fireball", "wait 0.9");
            // The range allows for mana regained during the flight; a fireball costs about 4 to 5.
            Assert.InRange(Pc.mp, mp - 5, mp - 4);
            Assert.InRange(Hp(enemy), 0, 29);
            // With 2 mana, both the skill and the summon card fail, each showing "Not Enough MP".
            Pc.mp = 2;
            play.Do("click " + Cam + "Skills/fireball", "click " + Cam + "Cards/Card#1");
            Assert.Equal(new[] { "Not Enough MP", "Not Enough MP" }, play.Faded("UI Root/Camera"));
        }

        [Fact]
        public void SummonedAlliesFightEnemiesAndTakeOrders()
        {
            // A bgmFlag of 1 silences music, but the summon sound still plays.
            PlayerPrefs.SetInt("bgmFlag", 1);
            Stage(1);
            int mp = Pc.mp;
            play.Do("click " + Cam + "Cards/Card#1", "wait 0.5");
            Assert.Equal("player_summon", Pc.sfxAudio.lastPlayed.name);
            var ally = GameObject.FindGameObjectsWithTag("ally").Single(a => a.name == "Tree Man");
            Assert.InRange(Pc.mp, mp - 10, mp - 9);
            Assert.Equal(Hp(ally) + "(1)", play.Text(Cam + "AllyHP"));
            play.Do("wait 8");
            // After 8 s the two sides must have met: either enemy hp totals below 90 or the ally
            // has died.
            Assert.True(Enemies.Sum(Hp) < 90 || !ally, "allies and enemies meet");

            // Each click moves the order one step: CoverMe, then FollowMe, then back to Attack. An
            // archer summoned during FollowMe also gets attackType 3.
            play.Do("click " + Cam + "Orders");
            Assert.True(play.Active(Cam + "Orders/CoverMe"));
            play.Do("click " + Cam + "Orders");
            Assert.True(play.Active(Cam + "Orders/FollowMe"));
            Pc.mp = 99;
            play.Do("click " + Cam + "Cards/Card#2", "wait 0.5");
            Assert.All(GameObject.FindGameObjectsWithTag("ally").Where(a => a.name != "Player"), a => Assert.Equal(3, a.GetComponent<MonsterAI>().attackType));
            Assert.Contains(GameObject.FindGameObjectsWithTag("ally"), a => a.name == "Archer");
            play.Do("click " + Cam + "Orders");
            Assert.True(play.Active(Cam + "Orders/Attack"));
        }

        [Fact]
        public void KillsPayGoldAndExpUpToTheTopLevel()
        {
            Stage(1);
            play.Do("wait 1.5");
            Kill(Enemies.First());
            play.Do("wait 0.1");
            // One kill pays 16 gold and takes exp from 40 to 66 of 300, so the slider shows 66 /
            // 300 = 0.22.
            Assert.Equal(new[] { "16", "66 / 300" }, new[] { "UserUI/Gold", "UserUI/EXP/Label" }.Select(p => play.Text(Cam + p)));
            Assert.Equal(0.22f, play.Find(Cam + "UserUI/EXP").GetComponent<UISlider>().value, 3);
            AccountManager.Instance.userInfo.mprecover_stone = 3;
            // 300 more exp shows level 4 at 0 / 400 with a "Level Up!" label. With mprecover_stone
            // 3, mana rises from 0 to 4 within a second.
            Pc.gotchaMonster(0, 300);
            play.Do("wait 0.1");
            Assert.Equal(new[] { "4", "0 / 400" }, new[] { "UserUI/Level", "UserUI/EXP/Label" }.Select(p => play.Text(Cam + p)));
            Assert.Contains(GameObject.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>(), l => l.text == "Level Up!");
            Pc.gotchaMonster(0, 400);
            Pc.mp = 0;
            play.Do("wait 1");
            Assert.Equal(4, Pc.mp);
            // Level 25 is the top: even a huge exp gain leaves it at 25.
            Pc.level = 25;
            Pc.gotchaMonster(0, 99999);
            Assert.Equal(25, Pc.level);
        }

        [Fact]
        public void ClearingTheStageSavesOpensTheNextAndPaysTheStoneBonus()
        {
            Stage(3);
            play.Do("wait 7");
            Assert.Equal(5, Enemies.Length);
            // Backdating the start by 65 minutes makes the clear time begin with "65 : ".
            play.Find("StageGameManager").GetComponent<StageGameManager>().stageBeginTime = DateTime.Now.AddMinutes(-65);
            foreach (var e in Enemies) Kill(e);
            play.Do("wait 3.2");
            string p = Cam + "StageCompletePanel/";
            Assert.Equal("Stage 3 Clear!", play.Text(p + "Title"));
            Assert.StartsWith("65 : ", play.Text(p + "Time"));
            play.Do("wait 2.5");
            Assert.Equal(119f, Pc.getGold());
            // 419 stage gold plus 41 stone bonus are paid. The server then holds 5000 + 419 + 41 =
            // 5460 gold and open_stage 4.
            Assert.Equal(new[] { "419", "41" }, new[] { "StageGold", "StoneGold" }.Select(n => play.Text(p + n)));
            Assert.Equal(4, AccountManager.Instance.userInfo.open_stage);
            play.Do("click " + p + "Next");
            Assert.Equal("STAGE 4", play.Text(Cam + "StageSprite/Label"));
            WWWSender.Instance.getBase(c => { });
            play.Host.Settle();
            Assert.Equal(new object[] { 4, 5460f }, new object[] { AccountManager.Instance.userInfo.open_stage, AccountManager.Instance.userInfo.gold });
        }

        [Fact]
        public void DyingFailsTheStageAndItCanBeReplayedOrLeft()
        {
            Stage(1);
            Kill(play.Find("Player"));
            play.Do("wait 4");
            Assert.Equal("Stage 1 Failed!", play.Text(Cam + "StageCompletePanel/Title"));
            // Next shows even after failing, because hero's open_stage already reaches stage 2.
            Assert.True(play.Active(Cam + "StageCompletePanel/Next"), "stage 2 is open already");
            Assert.Equal("stage_failed", play.Find("BGM").GetComponent<AudioSource>().clip.name);
            play.Do("click " + Cam + "StageCompletePanel/Replay");
            // Replay restarts the stage with full hp.
            Assert.Equal(150, Pc.hp);
            play.Do("click " + Cam + "Pause");
            int spawned = Enemies.Length;
            // Pause sets timeScale to 0, so no enemies spawn while paused; after Resume they do.
            Assert.Equal(0f, Time.timeScale);
            play.Do("wait 2");
            Assert.Equal(spawned, Enemies.Length);
            play.Do("click " + Cam + "PauseMenu/Resume", "wait 2");
            Assert.True(Enemies.Length > spawned);
            play.Do("click " + Cam + "Pause", "click " + Cam + "PauseMenu/Menu");
            Assert.Equal("menu", Engine.SceneName);
        }

        public void Dispose() { play.Dispose(); }
    }
}
