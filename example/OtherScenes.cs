// The "pvp" scene, and the scenes that hold the inventory example scripts.
using UnityEngine;
using static Example.Ui;

namespace Example
{
    /// <summary>The arena's walls: no monster leaves the square, as the scene's wall colliders would hold it.</summary>
    public class Arena : MonoBehaviour
    {
        /// <summary>
        /// This is half the side of the square: x and z are clamped to ±half and y is left alone.
        /// With half at 15, (20, 3, -18) becomes (15, 3, -15).
        /// </summary>
        public float half = 15f;
        /// <summary>
        /// LateUpdate runs after every Update of the frame, so the clamp acts on positions the
        /// monsters have just moved to. It searches for all MonsterAI objects each frame.
        /// </summary>
        void LateUpdate()
        {
            foreach (MonsterAI ai in FindObjectsOfType(typeof(MonsterAI)))
            {
                Vector3 p = ai.transform.position;
                ai.transform.position = new Vector3(Mathf.Clamp(p.x, -half, half), p.y, Mathf.Clamp(p.z, -half, half));
            }
        }
    }

    static partial class Scenes
    {
        static void Pvp()
        {
            // The monster templates are registered before anything in the scene is built.
            MonsterTemplates();
            Go("Arena").AddComponent<Arena>();
            var eye = Go("Main Camera", null, true, "MainCamera");
            eye.AddComponent<Camera>();
            var view = eye.AddComponent<PVPCamera>();
            var manager = Go("PVPManager").AddComponent<PVPManager>();
            // The manager's clips go in this order: bgm, start, result, hit, gold.
            manager.clips = new[] { Clip("pvp_bgm"), Clip("pvp_start"), Clip("pvp_result"), Clip("pvp_hit"), Clip("pvp_gold") };
            GameObject cam;
            Root("UI Root", out cam);
            MessageBox(cam);
            view.joystick_left = Go("JoystickLeft", cam).AddComponent<UIJoystick>();
            view.joystick_right = Go("JoystickRight", cam).AddComponent<UIJoystick>();
            var result = Add<PVPResultPanel>(cam, "PVPResultPanel");
            Set(result, "titleLabel", Label(result.gameObject, "Title"), "detailLabel", Label(result.gameObject, "Detail"));
            Button(result.gameObject, "Home", result, "clickHomeBtn", "HOME");
            result.gameObject.SetActive(false);
            Set(manager, "resultPanel", result);
        }

        static void Inventory()
        {
            var db = Go("ItemDatabase").AddComponent<InvDatabase>();
            string[] names = { "Sword", "Shield", "Armor", "Boots" };
            InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots };
            // Ids run from 1 to 4 in the order of names and slots, so Sword is 1 and Boots is 4.
            // The 99 among the ids given to EquipItems matches none of them.
            for (int i = 0; i < names.Length; i++) db.items.Add(new InvBaseItem { id = i + 1, name = names[i], slot = slots[i] });
            var hero = Go("Character");
            var equipment = hero.AddComponent<InvEquipment>();
            hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 2, 99 };
            GameObject cam;
            Root("UI Root", out cam);
            foreach (var slot in slots)
            {
                // There is one equipment slot UI per slot, named after the enum value, and all of
                // them share the character's InvEquipment.
                var ui = Add<UIEquipmentSlot>(cam, slot.ToString());
                ui.equipment = equipment;
                ui.slot = slot;
                ui.label = Label(ui.gameObject, "Label");
            }
            Add<EquipRandomItem>(cam, "RandomItem").equipment = equipment;
        }
    }
}
