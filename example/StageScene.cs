// The "stage" scene and the templates that a stage loads: the Player, one monster per MONSTER_ID,
// their projectiles and blast spheres, the terrains and the damage label. The Animator clips send
// the events that the scripts define, as the animation files would.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Example.Ui;

namespace Example
{
    /// <summary>Removes an effect once it has played, as a particle system's stop action does.</summary>
    public class Fade : MonoBehaviour
    {
        /// <summary>
        /// This is how long the object lives after its Start, in seconds.
        /// </summary>
        public float seconds = 1f;
        /// <summary>
        /// A delayed Destroy counts from the moment Start runs, not from when the object was
        /// created.
        /// </summary>
        void Start() { Destroy(gameObject, seconds); }
    }

    static partial class Scenes
    {
        static void Stage()
        {
            // The terrain, player and monster templates are registered before the scene objects
            // that rely on them.
            StageTemplates();
            var eye = Go("Main Camera", null, true, "MainCamera");
            eye.AddComponent<Camera>();
            eye.AddComponent<PlayerCamera>();
            // The camera is pitched 15 degrees down about the x axis.
            eye.transform.rotation = Quaternion.Euler(15, 0, 0);

            var bgm = Go("BGM", null, true, "BGM").AddComponent<BGM>();
            bgm.completeBgm = Clip("stage_complete");
            bgm.failedBgm = Clip("stage_failed");
            // There is one clip per element of bgm.bgms, named stage_bgm0 upward, so the array
            // length set by BGM decides how many clips are fetched.
            for (int i = 0; i < bgm.bgms.Length; i++) bgm.bgms[i] = Clip("stage_bgm" + i);

            GameObject cam;
            Root("UI Root", out cam);
            MessageBox(cam);
            var sgm = Go("StageGameManager", null, true, "SGM").AddComponent<StageGameManager>();
            sgm.btnClickSfx = Clip("btn_normal");
            // The summon effect is an Fx template whose objects remove themselves after the
            // default 1 second.
            sgm.enermysummonSfx = Fx("EnemySummonFx");

            var user = Go("UserUI", cam);
            Slider(user, "HP", "PlayerHP");
            Slider(user, "MP", "PlayerMP");
            Label(Slider(user, "EXP").gameObject, "Label");
            Go("Gold", user, true, "GoldLabel").AddComponent<UILabel>();
            Go("Level", user, true, "LevelLabel").AddComponent<UILabel>();
            // Show lists this plain UIWidget as width:1280, and height is paired with 720
            // alongside it.
            Set(Go("Screen", cam, true, "NGUIscreenSize").AddComponent<UIWidget>(), "width", 1280, "height", 720);
            sgm.vsGm = Slider(cam, "VS").gameObject;
            sgm.allyHPlb = Label(cam, "AllyHP");
            sgm.enermyHPlb = Label(cam, "EnemyHP");
            var stageSprite = Sprite(cam, "StageSprite");
            Label(stageSprite.gameObject, "Label");

            var cards = Grid(cam, "Cards");
            var card = Asset(() =>
            {
                var icon = Go("Card").AddComponent<PlayerMonsterIconEvent>();
                icon.iconSprite = Sprite(icon.gameObject, "Icon");
                icon.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(icon, "clickSummon"));
                return icon.gameObject;
            });
            Go("Joystick", cam).AddComponent<UIPlayerJoystick>();
            var attack = Go("Attack", cam).AddComponent<PlayerClickEvent>();
            attack.methodName = "pressAttackBtn";
            var skills = Go("Skills", cam);
            // There is one button per SKILL_ID value below Count, named after the value, under
            // Skills. The fourth argument counts from 1, so value 0 gets magic1icon.
            for (int i = 0; i < (int)SKILL_ID.Count; i++)
            {
                var button = Go(((SKILL_ID)i).ToString(), skills, true, "magic" + (i + 1) + "icon");
                // button is declared inside the loop body, so each lambda keeps its own object and
                // castPlayerMagic receives the button whose click fired.
                button.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => sgm.castPlayerMagic(button)));
            }
            var orders = Add<PlayerMonsterAttackType>(cam, "Orders");
            // The order control holds the Transforms of three children, Attack, CoverMe and
            // FollowMe, with one voice clip for each; clicking Orders calls clickAttackType.
            Set(orders, "attack", Go("Attack", orders.gameObject).transform, "coverme", Go("CoverMe", orders.gameObject, false).transform,
                "followme", Go("FollowMe", orders.gameObject, false).transform,
                "attackAudio", Clip("order_attack"), "covermeAudio", Clip("order_cover"), "followAudio", Clip("order_follow"));
            orders.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(orders, "clickAttackType"));

            Button(cam, "Pause", sgm, "onMenu", "II");
            var pause = Go("PauseMenu", cam, false);
            Button(pause, "Resume", sgm, "offMenu", "RESUME");
            Button(pause, "Menu", sgm, "goMenuSceneAction", "MENU");

            var done = Add<StageCompletePanel>(cam, "StageCompletePanel");
            GameObject d = done.gameObject;
            // next_level_obj receives the Next button's GameObject, while Replay and Menu are
            // built without being paired to the panel.
            Set(done, "title_lbl", Label(d, "Title"), "time_lbl", Label(d, "Time"), "stage_clear_gold_lbl", Label(d, "StageGold"),
                "stone_gold_lbl", Label(d, "StoneGold"), "next_level_obj", Button(d, "Next", sgm, "goNextStage", "NEXT").gameObject);
            Button(d, "Replay", sgm, "goReplay", "REPLAY");
            Button(d, "Menu", sgm, "goMenuSceneAction", "MENU");
            d.SetActive(false);

            // The manager is wired last, after every object it refers to exists. audioVoice is a
            // new AudioSource on the manager's own object.
            Set(sgm, "pauseMenu", pause, "stageMsg", stageSprite.gameObject, "stageMonsterCardPrefab", card, "monsterCardGridObj", cards.gameObject,
                "audioVoice", sgm.gameObject.AddComponent<AudioSource>(), "stageCompletePanel", done, "stageSprite", stageSprite);
        }

        /// <summary>
        /// This returns a template whose objects carry a Fade, so with the default of 1, an effect
        /// is removed one second after its Start.
        /// </summary>
        static GameObject Fx(string name, float seconds = 1f)
        {
            return Asset(() => { var go = Go(name); go.AddComponent<Fade>().seconds = seconds; return go; });
        }

        /// <summary>
        /// The sphere is a trigger capsule of the given radius with its centre 1 above the origin,
        /// plus a HitColloderEvent and a 0.5 s Fade. The builders use radii 1.5, 3 and 4.5 for
        /// SphereS, SphereM and SphereL.
        /// </summary>
        static GameObject Sphere(string name, float radius)
        {
            return Asset(() =>
            {
                var go = Go(name);
                go.AddComponent<HitColloderEvent>();
                Set(go.AddComponent<CapsuleCollider>(), "isTrigger", true, "radius", radius, "center", new Vector3(0, 1, 0));
                go.AddComponent<Fade>().seconds = 0.5f;
                return go;
            });
        }

        /// <summary>
        /// The hit area is a separate HitCollider child, a trigger of radius 1, whose
        /// FireBallColliderEvent points back at the ball through fbEvt. The ball lives 5 s, longer
        /// than the 1 s effects.
        /// </summary>
        static GameObject FireBall(string name)
        {
            return Asset(() =>
            {
                var ball = Go(name).AddComponent<FireBallEvent>();
                Go("Flame", ball.gameObject, false);
                var hit = Go("HitCollider", ball.gameObject);
                Set(hit.AddComponent<CapsuleCollider>(), "isTrigger", true, "radius", 1f);
                hit.AddComponent<FireBallColliderEvent>().fbEvt = ball;
                ball.hitCollider = hit.transform;
                ball.gameObject.AddComponent<Fade>().seconds = 5f;
                return ball.gameObject;
            });
        }

        /// <summary>
        /// At sets the local position and returns the same object, so a child can be created and
        /// placed in one expression, as with hpBarPos at height 2.5.
        /// </summary>
        static GameObject At(GameObject go, float x, float y, float z)
        {
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        static void StageTemplates()
        {
            // There is one terrain template per LOCATION_ID, keyed "Terrain/" plus the value's
            // name, and built by Effect with that name.
            foreach (LOCATION_ID place in Enum.GetValues(typeof(LOCATION_ID))) Engine.RegisterTemplate("Terrain/" + place, Effect(place.ToString()));
            Template("CharacterPrefab/Player", Player);
            MonsterTemplates();
        }

        /// <summary>The monsters and their damage label, for the stage and the pvp match.</summary>
        static void MonsterTemplates()
        {
            // The damage label is built on Ui.UiLayer and is removed 1.5 s after its Start.
            Template("UIPrefab/hpDamagePrefab", () =>
            {
                var go = Go("hpDamage");
                go.layer = UiLayer;
                go.AddComponent<floatHPDamage>();
                go.AddComponent<UILabel>();
                go.AddComponent<Fade>().seconds = 1.5f;
                return go;
            });
            // This registers one monster template for each MONSTER_ID value below Count.
            for (int i = 0; i < (int)MONSTER_ID.Count; i++) Monster((MONSTER_ID)i);
        }

        static GameObject Player()
        {
            var go = Go("Player", null, true, "ally");
            var anim = go.AddComponent<Animator>();
            var pc = go.AddComponent<PlayerCtrl>();
            var events = go.AddComponent<PlayerAnimatorEvent>();
            go.AddComponent<InfoSender>();
            // The player's body collider is not a trigger; it has radius 0.7 and its centre 1 up,
            // the same size the monsters get.
            Set(go.AddComponent<CapsuleCollider>(), "radius", 0.7f, "center", new Vector3(0, 1, 0));
            pc.sfxAudio = go.AddComponent<AudioSource>();
            pc.hpBarPos = At(Go("hpBarPos", go), 0, 2.5f, 0);
            pc.cameraPos = Go("cameraPos", go).transform;
            pc.summonSfx = Fx("SummonFx");
            pc.levelupSfx = Fx("LevelUpFx");
            pc.dieClip = Clip("player_die");
            pc.knockClip = Clip("player_knock");
            pc.summonClip = Clip("player_summon");
            pc.magic1att = 15;
            pc.magic2att = 12;
            pc.magic3att = 30;
            pc.magic4att = 20;

            var sword = Go("Sword", go).AddComponent<PlayerFxSword>();
            GameObject s = sword.gameObject;
            s.AddComponent<AudioSource>();
            // The two tips lie 0.5 and 3.5 along local z at height 1, so the blade spans 3 units.
            // The monster sword's far tip stops at 3.
            sword.tm1 = At(Go("Tip1", s), 0, 1, 0.5f).transform;
            sword.tm2 = At(Go("Tip2", s), 0, 1, 3.5f).transform;
            Set(sword, "buff", Go("Buff", s), "Light", Go("Light", s), "Fire", Go("Fire", s), "LensFlare", Go("LensFlare", s),
                "hitSfx", Fx("SwordHitFx"), "pc", pc, "swordHit", Clip("sword_hit"));
            pc.playerSword = sword;

            Set(events, "sfs", sword, "slashSfx1", Fx("SlashFx"), "slashSf2", Fx("Slash2Fx"), "groundFx_L", Fx("GroundFxL"), "groundFx_M", Fx("GroundFxM"),
                "sphearCollider_M", Sphere("SphereM", 3f), "sphearCollider_L", Sphere("SphereL", 4.5f),
                "fireballSfx1", FireBall("FireBall1"), "fireballExplodeSfx1", Fx("ExplodeFx1"), "fireballSfx2", FireBall("FireBall2"),
                "fireballExplodeSfx2", Fx("ExplodeFx2"), "magicPos", At(Go("magicPos", go), 0, 1, 2),
                "slashClip", Clip("slash"), "combo5Clip", Clip("combo5"), "combo6Clip", Clip("combo6"), "combo7Clip", Clip("combo7"));

            // The combo is seven hits 0.3 s apart in a 2.4 s clip. Hit k starts at t = (k − 1) ×
            // 0.3, with entries at t + 0.05, t + 0.1 and t + 0.25. Hit 7 starts at 1.8, giving
            // 1.85, 1.9 and 2.05, before swordOff at 2.2 and setHitCnt at 2.3.
            var combo = new AnimationClip("combo", "combo", 2.4f);
            string[] slashes = { "l2r", "r2l", "u2d", "l2r" };
            for (int k = 1; k <= 7; k++)
            {
                float t = (k - 1) * 0.3f;
                combo.On(t + 0.05f, "swordOn");
                // Hits 1 to 4 take slashes[k − 1], so the fourth repeats l2r. Hit 5 gets
                // ptcSlash2, and hits 6 and 7 get groundFx with M and then L.
                if (k <= 4) combo.On(t + 0.1f, "ptcSlash", slashes[k - 1]);
                else if (k == 5) combo.On(t + 0.1f, "ptcSlash2");
                else combo.On(t + 0.1f, "groundFx", k == 6 ? "M" : "L");
                // checkComboHit is given the hit number k, from 1 to 7.
                combo.On(t + 0.25f, "checkComboHit", k);
            }
            combo.On(2.2f, "swordOff").On(2.3f, "setHitCnt", 0);
            // Every named time lies inside its clip's length: for example, magic4 is 1.4 s long,
            // with entries at 0.7 and 1.3.
            anim.clips = new List<AnimationClip>
            {
                new AnimationClip("die", "die", 0f),
                new AnimationClip("knock", "knock", 1f),
                new AnimationClip("summon", "summon", 0.6f),
                new AnimationClip("magic1", "magic1", 0.6f).On(0.3f, "castMagic1").On(0.5f, "resetMagic"),
                new AnimationClip("magic2", "magic2", 0.6f).On(0.3f, "castMagic2").On(0.5f, "resetMagic"),
                new AnimationClip("magic3", "magic3", 0.8f).On(0.4f, "castMagic3").On(0.7f, "resetMagic"),
                new AnimationClip("magic4", "magic4", 1.4f).On(0.7f, "magic4GroundFx").On(1.3f, "resetMagic"),
                combo,
                new AnimationClip("run", "run", 1f),
            };
            return go;
        }

        static void Monster(MONSTER_ID id)
        {
            Template("CharacterPrefab/" + id, () =>
            {
                var go = Go(id.ToString());
                var ai = go.AddComponent<MonsterAI>();
                go.AddComponent<InfoSender>();
                // The CapsuleCollider, the MonsterAnimatorEvent and later the Animator are
                // fetched, not added, so the code counts on them being on the object once
                // MonsterAI has been added.
                Set(go.GetComponent<CapsuleCollider>(), "radius", 0.7f, "center", new Vector3(0, 1, 0));
                var ev = go.GetComponent<MonsterAnimatorEvent>();
                ai.hpBarPos = At(Go("hpBarPos", go), 0, 2.5f, 0);
                ai.attackType = 1;
                // The sound clips are named after the monster id plus a suffix, such as _born,
                // _knock, _die, _attack1 and _attack2.
                ai.bornClip = Clip(id + "_born");
                ai.knockClip = Clip(id + "_knock");
                ai.dieClip = Clip(id + "_die");
                ev.attack1Audio = Clip(id + "_attack1");
                ev.attack2Audio = Clip(id + "_attack2");
                Set(ev, "groundFx_L", Fx("GroundFxL"), "groundFx_M", Fx("GroundFxM"), "sphearCollider_S", Sphere("SphereS", 1.5f),
                    "sphearCollider_M", Sphere("SphereM", 3f), "sphearCollider_L", Sphere("SphereL", 4.5f));
                AnimationClip attack1 = new AnimationClip("attack1", "attack1", 1f), attack2 = new AnimationClip("attack2", "attack2", 1.2f);
                string name = id.ToString();
                // Ids whose names start with treeman or troll get the punch. sword, archer, magic1
                // and magic2 each get their own branch, and any other id falls to the last branch
                // with the magic3 fields.
                if (name.StartsWith("treeman") || name.StartsWith("troll"))
                {
                    var punch = At(Go("Punch", go), 0, 1, 1.5f).AddComponent<PunchEvent>();
                    Set(punch, "ma", ai, "hitSfx", Fx("PunchFx"), "hitClip", Clip("punch_hit"));
                    // The punch's CapsuleCollider is fetched from the PunchEvent object, paired
                    // with radius 1.2, and stored both as ai.punchCc and as ev.cc.
                    ai.punchCc = ev.cc = Set(punch.GetComponent<CapsuleCollider>(), "radius", 1.2f);
                    attack1.On(0.4f, "swordOn").On(0.6f, "swordOff").On(0.6f, "setFirstAttack");
                    attack2.On(0.6f, "groundFx", "L").On(1f, "resetFirstAttack");
                }
                else if (id == MONSTER_ID.sword)
                {
                    var blade = Go("Sword", go).AddComponent<SwordEvent>();
                    Set(blade, "tm1", At(Go("Tip1", blade.gameObject), 0, 1, 0.5f).transform, "tm2", At(Go("Tip2", blade.gameObject), 0, 1, 3f).transform,
                        "ma", ai, "hitSfx", Fx("SwordHitFx"), "hitClip", Clip("sword_hit"));
                    ev.sws = blade;
                    ev.slashSfx1 = Fx("SlashFx");
                    ev.slashSfx2 = Fx("Slash2Fx");
                    // attack1's entries run from 0.3 to 0.6 s in a 1 s clip, and attack2's from
                    // 0.3 to 0.8 s in a 1.2 s clip.
                    attack1.On(0.3f, "swordSwordOn").On(0.3f, "OnSlash1", 1).On(0.6f, "swordSwordOff").On(0.6f, "setFirstAttack");
                    attack2.On(0.3f, "swordOn").On(0.4f, "OnSlash2", 1).On(0.5f, "groundFx2", "M,3,1").On(0.8f, "swordOff").On(0.8f, "resetFirstAttack");
                }
                else if (id == MONSTER_ID.archer)
                {
                    ev.bow = At(Go("Bow", go), 0, 1.5f, 0.5f);
                    // The arrow template is a trigger of radius 0.5 with an ArrowEvent, and it
                    // lasts 3 s. Only attack1 names TriggerArrow, at 0.6 s, so attack2 has no
                    // entries.
                    ev.arrowSfx1 = Asset(() =>
                    {
                        var arrow = Go("Arrow");
                        arrow.AddComponent<ArrowEvent>();
                        Set(arrow.AddComponent<CapsuleCollider>(), "isTrigger", true, "radius", 0.5f);
                        arrow.AddComponent<Fade>().seconds = 3f;
                        return arrow;
                    });
                    attack1.On(0.6f, "TriggerArrow");
                }
                else if (id == MONSTER_ID.magic1)
                {
                    ev.firePos = At(Go("FirePos", go), 0, 1.5f, 1f).transform;
                    Set(ev, "fireballSfx1", FireBall("FireBall1"), "fireballSfx2", FireBall("FireBall2"),
                        "fireballExplodeSfx1", Fx("ExplodeFx1"), "fireballExplodeSfx2", Fx("ExplodeFx2"));
                    attack1.On(0.6f, "TriggerFireBall1");
                    attack2.On(0.8f, "TriggerFireBall2");
                }
                else if (id == MONSTER_ID.magic2)
                {
                    Set(ev, "magic2Sfx1", Fx("Magic2Fx1"), "magic2Sfx2", Fx("Magic2Fx2"));
                    attack1.On(0.6f, "magic2Sfx", "G");
                    attack2.On(0.8f, "magic2Sfx", "S");
                }
                else
                {
                    Set(ev, "magic3Sfx1", Fx("Magic3Fx1"), "magic3Sfx2", Fx("Magic3Fx2"));
                    attack1.On(0.6f, "magic3Sfc", 1);
                    attack2.On(0.8f, "magic3Sfc", 2);
                }
                // attack2 is listed before attack1.
                go.GetComponent<Animator>().clips = new List<AnimationClip>
                {
                    new AnimationClip("die", "die", 0f), new AnimationClip("knock", "knock1", 0.5f), attack2, attack1, new AnimationClip("trace", "trace", 1f),
                };
                return go;
            });
        }
    }
}
