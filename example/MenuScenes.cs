// The "login" and "menu" scenes and their templates, built as the scene files lay them out.
using UnityEngine;
using static Example.Ui;

namespace Example
{
    static partial class Scenes
    {
        /// <summary>
        /// Each scene builder is registered under a scene name, and "login" is the one Host builds
        /// first. The two test scenes each hold a single object carrying one test component. Beside
        /// the scenes, one template is registered under the key "UIPrefab/floatTextMsg".
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("login", Login);
            Engine.RegisterScene("menu", Menu);
            Engine.RegisterScene("stage", Stage);
            Engine.RegisterScene("pvp", Pvp);
            Engine.RegisterScene("MFDataParseTest", () => Go("MFDataParseTest").AddComponent<MFDataParseTest>());
            Engine.RegisterScene("MFServerTest", () => Go("MFServerTest").AddComponent<MFServerTest>());
            Engine.RegisterScene("inventory", Inventory);
            Template("UIPrefab/floatTextMsg", () =>
            {
                var msg = Go("floatTextMsg");
                // The message object sits on Ui.UiLayer, so Host.Show prints no world position for
                // it even when it stands as a root.
                msg.layer = UiLayer;
                msg.AddComponent<UIPanel>();
                // The TweenAlpha goes on the Label child rather than on msg itself, with
                // "duration" paired with 3f.
                Set(Label(msg, "Label").gameObject.AddComponent<TweenAlpha>(), "duration", 3f);
                return msg;
            });
        }

        static void Login()
        {
            // The login scene's first root gathers the helper components in one place; its name
            // stands as written.
            var keep = Go("DonotDestoyObject");
            keep.AddComponent<DonotDestoyObject>();
            keep.AddComponent<WWWHelper>();
            keep.AddComponent<WWWSender>();
            keep.AddComponent<SystemInterruptManager>();
            GameObject cam;
            // Root hands back the UI root and, through cam, the object that every panel of this
            // scene hangs under. WWWLogin goes on the UI root itself.
            Root("UI Root", out cam).AddComponent<WWWLogin>();
            var form = Add<MenuUserLoginForm>(cam, "LoginForm");
            // The form's two input fields are assigned directly. The LoginButton is then built
            // with the form and "onUserRegistSubmit" as its arguments.
            form.userid_input = Input(form.gameObject, "ID");
            form.pwd_input = Input(form.gameObject, "Password");
            Button(form.gameObject, "LoginButton", form, "onUserRegistSubmit", "LOGIN");
        }

        static void Menu()
        {
            GameObject cam;
            Root("UI Root", out cam);
            var mgm = Go("MenuGameManager", cam, true, "MenuGameManager").AddComponent<MenuGameManager>();
            // Effects use an AudioSource on the manager's own object, and music uses one on a
            // Music child with menu_bgm looping, so Show can report the two on separate lines.
            mgm.sfxAudio = mgm.gameObject.AddComponent<AudioSource>();
            mgm.bgmAudio = Go("Music", mgm.gameObject).AddComponent<AudioSource>();
            mgm.bgmAudio.clip = Clip("menu_bgm");
            mgm.bgmAudio.loop = true;
            mgm.normalBtnClip = Clip("btn_normal");
            mgm.negativeBtnClip = Clip("btn_negative");
            mgm.purchaseClip = Clip("purchase");

            var card = Add<UserCardUI>(cam, "UserCard");
            GameObject c = card.gameObject;
            // Set takes name/value pairs. The Level label is the one paired with nameLabel, so
            // that field's path ends in UserCard/Level.
            Set(card, "goldLabel", Label(c, "Gold"), "expLabel", Label(c, "Exp"), "expSlider", Slider(c, "ExpBar"), "nameLabel", Label(c, "Level"));

            // The message box builder is shared with the stage and pvp scenes.
            MessageBox(cam);
            Go("WWWHandler", cam).AddComponent<WWWHandler>();
            Go("IAPManager", cam).AddComponent<IAPManager>();
            Go("ADManager", cam).AddComponent<ADManager>();

            var setting = Add<SettingHandler>(cam, "SettingPanel");
            GameObject s = setting.gameObject;
            setting.bgmOnGm = Button(s, "MusicOn", setting, "clickOnMusic", "MUSIC ON").gameObject;
            setting.bgmOffGm = Button(s, "MusicOff", setting, "clickOffMusic", "MUSIC OFF").gameObject;
            setting.sfxOnGm = Button(s, "SfxOn", setting, "offSfx", "SOUND ON").gameObject;
            setting.sfxOffGm = Button(s, "SfxOff", setting, "onSfx", "SOUND OFF").gameObject;
            // The settings panel starts hidden. A script reaches it with open, since click and the
            // other commands need an active object.
            s.SetActive(false);

            var rate = Add<RatePanel>(cam, "RatePanel");
            Button(rate.gameObject, "Rate", rate, "clickRate", "RATE");
            Button(rate.gameObject, "No", rate, "clickNo", "NO");
            rate.gameObject.SetActive(false);

            InfoPanel(cam);
            var store = Add<StorePanel>(cam, "StorePanel");
            var content = Grid(store.gameObject, "Content");
            // The AD button under the store's Content grid is built with no target and no method.
            Button(content.gameObject, "AD", null, null, "FREE GOLD");
            Button(store.gameObject, "Close", store, "clickClose", "CLOSE");
            // contentTr gets the grid's Transform, and goldRowPrefab gets the template the lambda
            // builds: a GoldRow carrying its own UIButton and Name and Price labels.
            Set(store, "contentTr", content.transform, "goldRowPrefab", Asset(() =>
            {
                var row = Go("GoldRow").AddComponent<StoreGoldRow>();
                row.gameObject.AddComponent<UIButton>();
                return Set(row, "nameLabel", Label(row.gameObject, "Name"), "priceWithCurrencyLabel", Label(row.gameObject, "Price")).gameObject;
            }));
            store.gameObject.SetActive(false);
            // The manager is wired last, once the card and the store exist. The store is passed as
            // its GameObject and the card as its component.
            Set(mgm, "userCardUI", card, "storePanel", store.gameObject);

            Cards(cam);
            Stages(cam);
            Pvp(cam);
        }

        static void MessageBox(GameObject cam)
        {
            // SystemMessage carries the manager and holds the panel as a child, so the panel's
            // path runs through SystemMessage.
            var smm = Add<SystemMessageManager>(cam, "SystemMessage");
            var panel = Add<SystemMessagePanel>(smm.gameObject, "MessagePanel");
            GameObject p = panel.gameObject;
            UIButton b1 = Button(p, "Button1", panel, "clibkButton1"), b2 = Button(p, "Button2", panel, "clibkButton2"), b3 = Button(p, "Button3", panel, "clibkButton3");
            // Each buttonNLabel entry is paired with Label(…, "Label") called on that button's own
            // object.
            Set(panel, "contentLabel", Label(p, "Content"), "button1", b1, "button2", b2, "button3", b3,
                "button1Label", Label(b1.gameObject, "Label"), "button2Label", Label(b2.gameObject, "Label"), "button3Label", Label(b3.gameObject, "Label"));
            // The panel is hidden only after all its fields are paired. The manager then receives
            // it and LoadingPanel.
            p.SetActive(false);
            Set(smm, "messagePanel", panel, "loadingPanel", Go("LoadingPanel", smm.gameObject, false));
        }

        static void InfoPanel(GameObject cam)
        {
            var info = Add<UserInfoPanel>(cam, "UserInfoPanel");
            GameObject g = info.gameObject;
            info.level_lbl = Label(g, "Level");
            info.hp_lbl = Label(g, "HP");
            info.mp_lbl = Label(g, "MP");
            info.att_lbl = Label(g, "ATT");
            info.dex_lbl = Label(g, "DEX");
            info.slot_lbl = Label(g, "Slots");
            info.mid_lbl = Label(g, "ID");
            info.hp_widget = Bar(g, "HPBar");
            info.mp_widget = Bar(g, "MPBar");
            info.att_widget = Bar(g, "ATTBar");
            info.dex_widget = Bar(g, "DEXBar");
            info.registBtnGm = Button(g, "RegistButton", info, "clickRegistBtn", "REGISTER").gameObject;
            info.logoutBtnGm = Button(g, "LogoutButton", info, "clickLogoutBtn", "LOG OUT").gameObject;
            info.renameBtnGm = Button(g, "RenameButton", info, "clickRenameBtn", "RENAME").gameObject;

            // Both forms are children of the info panel and are also hidden on their own, so
            // opening UserInfoPanel shows neither form until that form is opened as well.
            var regist = Add<RegistFormPanel>(g, "RegistFormPanel");
            GameObject r = regist.gameObject;
            Set(regist, "name_input", Input(r, "Name"), "userid_input", Input(r, "ID"), "pwd1_input", Input(r, "Password"), "pwd2_input", Input(r, "Retype"));
            Button(r, "Submit", regist, "onUserRegistSubmit", "SUBMIT");
            Button(r, "Close", regist, "clickCloseBtn", "CLOSE");
            r.SetActive(false);

            var rename = Add<RenameFormPanel>(g, "RenameFormPanel");
            Set(rename, "renameInput", Input(rename.gameObject, "Name"));
            Button(rename.gameObject, "Submit", rename, "submitRename", "OK");
            Button(rename.gameObject, "Close", rename, "close", "CLOSE");
            rename.gameObject.SetActive(false);

            // The info panel receives the two forms as GameObjects once both are built and hidden;
            // the info panel itself is hidden last.
            Set(info, "registFormPanel", r, "renameFormPanel", rename.gameObject);
            g.SetActive(false);
        }

        static void Cards(GameObject cam)
        {
            // The monster, skill and stone panels follow one pattern: a Close button, a Grid and a
            // card template stored on the panel, after which the panel is hidden.
            var monsters = Add<MonsterPanel>(cam, "MonsterPanel");
            Button(monsters.gameObject, "Close", monsters, "clickCloseButon", "CLOSE");
            Set(monsters, "grid", Grid(monsters.gameObject, "Grid"), "monsterCardPrefab", Asset(() =>
            {
                var card = Go("MonsterCard").AddComponent<MenuMonsterCard>();
                // Each stat gets its own child holding a Value label, and ATT, DEX and HP also
                // hold a Bar, so a path reads MonsterCard/ATT/Value. MP has no bar.
                GameObject g = card.gameObject, att = Go("ATT", g), dex = Go("DEX", g), hp = Go("HP", g), mp = Go("MP", g);
                card.title_label = Label(g, "Title");
                card.level_label = Label(g, "Level");
                card.icon_sprite = Sprite(g, "Icon");
                card.att_label = Label(att, "Value");
                card.ATT_widget = Bar(att, "Bar");
                card.dex_label = Label(dex, "Value");
                card.DEX_widget = Bar(dex, "Bar");
                card.hp_label = Label(hp, "Value");
                card.HP_widget = Bar(hp, "Bar");
                card.mp_label = Label(mp, "Value");
                var button = Button(g, "LevelButton", card, "clickLevelupButton");
                card.level_btn = button.gameObject;
                // The Equip toggle has clickToggleButton added to its onChange and shows as [on]
                // or [off] in Show.
                card.equipped_widget = Add<UIToggle>(g, "Equip");
                card.equipped_widget.onChange.Add(new EventDelegate(card, "clickToggleButton"));
                // levelLabel receives the same UILabel already held in level_label, and
                // level_btn_label is paired with Label(…, "Label") called on LevelButton's object.
                Set(card, "attObj", att, "dexObj", dex, "hpObj", hp, "mpObj", mp, "levelLabel", card.level_label, "level_btn_label", Label(button.gameObject, "Label"));
                return g;
            }));
            monsters.gameObject.SetActive(false);

            var skills = Add<SkillPanel>(cam, "SkillPanel");
            Button(skills.gameObject, "Close", skills, "clickCloseButon", "CLOSE");
            Set(skills, "grid", Grid(skills.gameObject, "Grid"), "cardPrefab", Asset(() =>
            {
                var row = Go("SkillCard").AddComponent<SkillCardRow>();
                GameObject g = row.gameObject;
                // Here levelBtn is the UIButton component itself. The stone row below keeps its
                // GoldButton as a GameObject, with the Gold label under it.
                return Set(row, "titleLabel", Label(g, "Title"), "levelLabel", Label(g, "Level"), "goldLabel", Label(g, "Gold"),
                    "detailLabel", Label(g, "Detail"), "iconSprite", Sprite(g, "Icon"), "levelBtn", Button(g, "LevelButton", row, "clickButton")).gameObject;
            }));
            skills.gameObject.SetActive(false);

            var stones = Add<StonePanel>(cam, "StonePanel");
            Button(stones.gameObject, "Close", stones, "clickCloseButon", "CLOSE");
            Set(stones, "grid", Grid(stones.gameObject, "Grid"), "cardPrefab", Asset(() =>
            {
                var row = Go("StoneCard").AddComponent<StoneCardRow>();
                GameObject g = row.gameObject;
                row.iconSprite = Sprite(g, "Icon");
                row.titleLabel = Label(g, "Title");
                row.levelLabel = Label(g, "Level");
                row.detailLabel = Label(g, "Detail");
                row.goldButton = Button(g, "GoldButton", row, "clickLevelupBtn").gameObject;
                row.goldLabel = Label(row.goldButton, "Gold");
                return g;
            }));
            stones.gameObject.SetActive(false);
        }

        static void Stages(GameObject cam)
        {
            var stages = Add<StagePanel>(cam, "StagePanel");
            var view = Add<UIScrollView>(stages.gameObject, "ScrollView");
            var grid = Grid(view.gameObject, "Grid");
            // The stage rows sit in a Grid inside the ScrollView. The Grid also carries the
            // UICenterOnChild, which Show reports as centred:StageRow#N through Nth.
            Set(stages, "grid", grid, "centerOnChild", grid.gameObject.AddComponent<UICenterOnChild>(), "scrollView", view, "stageRowPrefab", Asset(() =>
            {
                var row = Go("StageRow").AddComponent<StageRow>();
                GameObject g = row.gameObject;
                // btn is the row's own UIButton, and lockSprite receives the Lock object rather
                // than a sprite component.
                return Set(row, "levelLabel", Label(g, "Level"), "lockSprite", Go("Lock", g), "slotSprite", Sprite(g, "Slot"), "btn", g.AddComponent<UIButton>()).gameObject;
            }));
            stages.gameObject.SetActive(false);
        }

        /// <summary>
        /// This builds three slots named after name plus 1 to 3, each a sprite with a Level label
        /// child. For "MySlot", sprites[0] is MySlot1 and levels[0] is its Level label.
        /// </summary>
        static void Slots(GameObject g, string name, out UISprite[] sprites, out UILabel[] levels)
        {
            sprites = new UISprite[3];
            levels = new UILabel[3];
            for (int i = 0; i < 3; i++)
            {
                sprites[i] = Sprite(g, name + (i + 1));
                levels[i] = Label(sprites[i].gameObject, "Level");
            }
        }

        /// <summary>
        /// This Pvp overload takes the camera and is called from Menu to build the menu's PVP
        /// panel.
        /// </summary>
        static void Pvp(GameObject cam)
        {
            var pvp = Add<PVPPanel>(cam, "PVPPanel");
            GameObject g = pvp.gameObject;
            // The one History grid is handed to the panel twice, as history_gm and as
            // parentGridObj.
            var history = Grid(g, "History");
            var play = Button(g, "Play", pvp, "clickPlayBtn", "PLAY");
            Button(g, "Rank", pvp, "clickPVPRankPanel", "RANKING");
            Button(g, "Close", pvp, "clickCloseBtn", "CLOSE");

            var sub = Add<PVPSubPanel>(g, "PVPSubPanel");
            // The sub-panel holds both the Top and Bottom grids, plus a MonsterCardRow template
            // with an icon, a name and three stat labels.
            sub.top_grid = Grid(sub.gameObject, "Top");
            sub.btm_grid = Grid(sub.gameObject, "Bottom");
            Button(sub.gameObject, "Play", sub, "touchPlay", "PLAY");
            Button(sub.gameObject, "Close", sub, "closeBtn", "CLOSE");
            Set(sub, "pvpMonsterCradRowPrefab", Asset(() =>
            {
                var row = Go("MonsterCardRow").AddComponent<PVPMonsterCardRow>();
                GameObject r = row.gameObject;
                row.icon_sprite = Sprite(r, "Icon");
                row.name_lbl = Label(r, "Name");
                row.hp_lbl = Label(r, "HP");
                row.att_lbl = Label(r, "ATT");
                row.dex_lbl = Label(r, "DEX");
                return r;
            }));
            sub.gameObject.SetActive(false);

            var rank = Add<PVPRankPanel>(g, "PVPRankPanel");
            Button(rank.gameObject, "Close", rank, "closeWindow", "CLOSE");
            Set(rank, "grid", Grid(rank.gameObject, "Grid"), "rowPrefab", Asset(() =>
            {
                var row = Go("RankRow").AddComponent<PVPRankRow>();
                GameObject r = row.gameObject;
                UISprite[] sprites;
                UILabel[] levels;
                // A rank row has three slots, Slot1 to Slot3, whose sprites and Level labels go to
                // slotSprite and slotLabel as arrays.
                Slots(r, "Slot", out sprites, out levels);
                return Set(row, "rankLabel", Label(r, "Rank"), "nameLabel", Label(r, "Name"), "ladderLabel", Label(r, "Ladder"),
                    "slotSprite", sprites, "slotLabel", levels).gameObject;
            }));
            rank.gameObject.SetActive(false);

            Set(pvp, "playBtn_gm", play.gameObject, "history_gm", history.gameObject, "parentGridObj", history.gameObject,
                "pvpSubPanel", sub.gameObject, "pvpRankPanelObj", rank.gameObject, "pvpHistoryRowPrefab", Asset(() =>
                {
                    var row = Go("HistoryRow").AddComponent<PVPHistoryRow>();
                    GameObject r = row.gameObject;
                    UISprite[] mine, theirs;
                    UILabel[] myLevels, theirLevels;
                    // A history row has two slot sets, MySlot1–3 and EnemySlot1–3, so it holds six
                    // sprites, each with its own Level label.
                    Slots(r, "MySlot", out mine, out myLevels);
                    Slots(r, "EnemySlot", out theirs, out theirLevels);
                    return Set(row, "date_lbl", Label(r, "Date"), "status_lbl", Label(r, "Status"), "score_lbl", Label(r, "Score"),
                        "my_name_lbl", Label(r, "MyName"), "my_ladder_lbl", Label(r, "MyLadder"), "my_slots", mine, "my_slots_level", myLevels,
                        "enermy_name_lbl", Label(r, "EnemyName"), "enermy_ladder_lbl", Label(r, "EnemyLadder"), "enermy_slots", theirs,
                        "enermy_slots_level", theirLevels, "revenge_obj", Button(r, "Revenge", row, "touchRevenge", "REVENGE").gameObject).gameObject;
                }));
            // The sub and rank panels are already hidden, so hiding the PVP panel last leaves all
            // three hidden when Menu finishes.
            g.SetActive(false);
        }
    }
}
