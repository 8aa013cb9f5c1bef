/*
 * Exercises small components outside any screen flow. Each test builds GameObjects by hand through
 * Made or Alert, calls the component's methods directly, and then advances game time with
 * play.Do("wait ...") so that delayed destroys, tweens and timed callbacks can run before the
 * asserts. Assertions on a destroyed object rely on UnityEngine.Object converting to false once
 * destroyed. Every test gets the Play field, so the server and host are started even where only
 * one component is used.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The smaller parts that no screen calls, each run in the engine stand-in.</summary>
    public class PartsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test has its own Play, accounts
        /// file and server, and Dispose below removes them.
        /// </summary>
        readonly Play play = new Play();
        /// <summary>
        /// Its methods are private, so the alert can reach them only by method name; heard records
        /// the calls in order.
        /// </summary>
        public class Receiver : MonoBehaviour
        {
            /// <summary>
            /// Starts empty so a run of calls can be compared as one string, such as "yes no "
            /// after both actions.
            /// </summary>
            public string heard = "";
            void yes() { heard += "yes "; }
            void no() { heard += "no "; }
        }

        /// <summary>
        /// Creates a fresh active GameObject under the given name and returns the one component
        /// added to it.
        /// </summary>
        static T Made<T>(string name = "Part") where T : Component { return new GameObject(name).AddComponent<T>(); }

        /// <summary>
        /// The object starts inactive so the test can see that Instance turns it on; msgLabel must
        /// be set because Instance writes the message there.
        /// </summary>
        static AlertMessageHandler Alert()
        {
            var alert = new GameObject("Alert");
            alert.SetActive(false);
            var handler = alert.AddComponent<AlertMessageHandler>();
            handler.msgLabel = Made<UILabel>();
            return handler;
        }

        [Fact]
        public void AlertMessageSendsItsActionsAndClosesWithoutASecond()
        {
            var target = Made<Receiver>();
            var handler = Alert();
            handler.Instance("Sure?", target.gameObject, "yes", "no");
            Assert.True(handler.gameObject.activeSelf);
            Assert.Equal("Sure?", handler.msgLabel.text);
            // onAlertAction sends the first action name ("yes") to the target; offAlertMsg then
            // sends the second ("no").
            handler.onAlertAction();
            handler.offAlertMsg();
            // The wait lets any delayed destroy happen before the object is checked.
            play.Do("wait 0.1");
            Assert.Equal("yes no ", target.heard);
            // When a second action name was given, closing does not destroy the dialog.
            Assert.True(handler);
            // With only one action name, offAlertMsg has nothing more to send and the dialog is
            // destroyed.
            var single = Alert();
            single.Instance("Done", target.gameObject, "yes");
            single.offAlertMsg();
            play.Do("wait 0.1");
            Assert.False(single);
        }

        [Fact]
        public void DiceAllowTenRollsADayAndForgetEarlierDays()
        {
            // Expects the roll count to be zero at the start: the first ten checks pass and the
            // eleventh fails.
            for (int i = 0; i < 10; i++)
            {
                Assert.True(CommonData.isOKRollDice());
                CommonData.addRollDiceCount();
            }
            Assert.Equal(10, CommonData.getRollDiceCount());
            Assert.False(CommonData.isOKRollDice());
            // Moving the stored roll date (UTC, yyyyMMdd) back one day makes the count read as 0,
            // so the earlier day's ten rolls no longer count.
            PlayerPrefs.SetString("lastRollDiceDate", DateTime.UtcNow.AddDays(-1).ToString("yyyyMMdd"));
            Assert.Equal(0, CommonData.getRollDiceCount());
            Assert.True(CommonData.isOKRollDice());
        }

        [Fact]
        public void AlertDelegateStartsHiddenAndRunsTheChosenCallback()
        {
            var dialog = Made<AlertMsgDelegateHandler>();
            // The component hides its object when it is added, even though Made created that
            // object active.
            Assert.False(dialog.gameObject.activeSelf);
            dialog.lbl = Made<UILabel>();
            string said = "";
            // c1 is the OK callback and c2 the No callback; said records which one ran.
            dialog.c1 = () => said += "ok";
            dialog.c2 = () => said += "no";
            dialog.Instance("Leave?");
            Assert.Equal("Leave?", dialog.lbl.text);
            dialog.clickNo();
            play.Do("wait 0.1");
            Assert.Equal("no", said);
            Assert.False(dialog);
            // Neither callback is set here, yet clickOk still closes and destroys the dialog.
            var other = Made<AlertMsgDelegateHandler>();
            other.clickOk();
            play.Do("wait 0.1");
            Assert.False(other);
        }

        [Fact]
        public void TextMessageShowsFadesAndGoes()
        {
            var go = new GameObject("Notice");
            // set writes the panel depth, so a UIPanel must sit on the same object.
            go.AddComponent<UIPanel>();
            var msg = go.AddComponent<ShowTextMsg>();
            msg.lbl = Made<UILabel>();
            (msg.ta = go.AddComponent<TweenAlpha>()).enabled = false;
            (msg.tp = go.AddComponent<TweenPosition>()).enabled = false;
            // After this call, the fade tween is expected to start about 1 s later and the object
            // to be gone by 5.1 s. At 1.1 s the alpha tween is enabled, at 4.9 s (1.1 + 3.8) the
            // object still exists, and at 5.1 s it has been destroyed.
            msg.set("Hello", 1f, 7);
            Assert.Equal(new object[] { "Hello", 7 }, new object[] { msg.lbl.text, go.GetComponent<UIPanel>().depth });
            play.Do("wait 1.1");
            Assert.True(msg.ta.enabled);
            play.Do("wait 3.8");
            Assert.True(go);
            play.Do("wait 0.2");
            Assert.False(go);
        }

        [Fact]
        public void HpBarFollowsItsTargetAndGoesWithIt()
        {
            // The MainCamera tag makes this camera Camera.main, which floatHP uses to place the
            // bar over its target.
            Made<Camera>("Eye").tag = "MainCamera";
            var target = new GameObject("Target");
            target.transform.position = new Vector3(0, 0, 10);
            var bar = new GameObject("Bar");
            var fg = bar.AddComponent<UIWidget>();
            bar.AddComponent<UISlider>().foregroundWidget = fg;
            var hp = bar.AddComponent<floatHP>();
            // Passing true gives the red foreground. A target at z 10 on the camera's axis puts
            // the bar at the origin, and moving the target to x 2 moves the bar to positive x.
            hp.setInstance(target, true);
            Assert.Equal(Color.red, fg.color);
            play.Do("wait 0.1");
            Assert.Equal(new Vector3(0, 0, 0), bar.transform.position);
            target.transform.position = new Vector3(2, 0, 10);
            play.Do("wait 0.1");
            Assert.True(bar.transform.position.x > 0);
            // Once the target is destroyed, the bar is expected to destroy itself on a later
            // frame.
            UnityEngine.Object.Destroy(target);
            play.Do("wait 0.1");
            Assert.False(bar);
        }

        [Fact]
        public void BgmPicksItsClipByLevelWhileMusicIsOn()
        {
            var bgm = new GameObject("Music").AddComponent<BGM>();
            // These are the eight clips BGMPlay picks from by level. From the cases below: 25
            // gives bgm0, 23 gives bgm3, 7 gives bgm1 and 66 gives bgm7.
            for (int i = 0; i < 8; i++) bgm.bgms[i] = new AudioClip("bgm" + i);
            var source = bgm.GetComponent<AudioSource>();
            foreach (var pick in new[] { Tuple.Create(25, "bgm0"), Tuple.Create(23, "bgm3"), Tuple.Create(7, "bgm1"), Tuple.Create(66, "bgm7") })
            {
                bgm.BGMPlay(pick.Item1);
                Assert.Equal(pick.Item2, source.clip.name);
            }
            Assert.True(source.loop && source.isPlaying);
            // The source is stopped first, because otherwise isPlaying would still be true from
            // the earlier picks.
            source.Stop();
            // A bgmFlag of 1 switches music off, so the play and complete calls must leave the
            // source silent.
            PlayerPrefs.SetInt("bgmFlag", 1);
            bgm.BGMPlay(3);
            bgm.completeBGMPlay();
            Assert.False(source.isPlaying);
        }

        [Fact]
        public void ButtonPlaysItsEffectAfterTheClick()
        {
            var button = Made<Button>();
            button.effectToPlay = new GameObject("Spark").transform;
            button.effectPos = new Vector3(1, 2, 3);
            // The click arrives as the OnMouseDown message. At 0.3 s the effect has not yet been
            // spawned; by 0.5 s a copy exists at effectPos, named with Instantiate's "(Clone)"
            // suffix.
            button.SendMessage("OnMouseDown");
            play.Do("wait 0.3");
            Assert.Null(GameObject.Find("Spark(Clone)"));
            play.Do("wait 0.2");
            Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Spark(Clone)").transform.position);
        }

        [Fact]
        public void PlayerCameraEasesBehindItsTargetNearOrFar()
        {
            var cam = Made<PlayerCamera>();
            // The target sits at the origin. After 5 s the camera should be within 0.1 of the near
            // offset (0, 2.5, -10).
            cam.camPosTm = new GameObject("Target").transform;
            play.Do("wait 5");
            Assert.True(Vector3.Distance(cam.transform.position, new Vector3(0, 2.5f, -10)) < 0.1f);
            // closeCamerPos starts true, and one toggle turns it off. After that the camera eases
            // to the far offset (0, 15.5, -25).
            cam.toggleCloseCam();
            Assert.False(cam.closeCamerPos);
            play.Do("wait 5");
            Assert.True(Vector3.Distance(cam.transform.position, new Vector3(0, 15.5f, -25)) < 0.1f);
        }

        public void Dispose() { play.Dispose(); }
    }
}
