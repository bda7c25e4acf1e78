/*
 * Runs the appearance editor's screen. Initialization builds looks from the Appearance table,
 * replaces them with the saved JSON file when it exists, and fills the view's drop lists from the
 * parts both sources use. The loaded or added look is held in data as a copy, and the Change
 * methods edit that copy field by field. Only Save and Remove touch the appearances dictionary,
 * and each rewrites the whole file through Write. The view is told which list or field to update
 * by name, taken from AppearanceData with nameof or written as literals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenratro.Actor;
using Fenratro.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the appearance editor: looks are read from the Appearance table, or from the
    /// editor's file under the persistent data path once one has been saved; a look is chosen by
    /// id, its parts changed from lists of the parts that these looks and the table's use, and
    /// saved to that file.
    /// </summary>
    public class CtrlAppearanceEditor : UIController
    {
        /// <summary>
        /// One look being edited, and the names of the lists the editor offers.
        /// </summary>
        public class AppearanceData
        {
            /// <summary>
            /// Fields start as empty strings rather than null, so a new look shows blank parts and
            /// is written with empty values.
            /// </summary>
            public string Id = string.Empty;
            public string Description = string.Empty;
            public string ElementModel = string.Empty;
            public string Hair = string.Empty;
            public string Head = string.Empty;
            public string Body = string.Empty;
            public string Hand_L = string.Empty;
            public string Hand_R = string.Empty;
            public string Pelvis_F = string.Empty;
            public string Pelvis_L = string.Empty;
            public string Pelvis_R = string.Empty;
            public string Spine1_B = string.Empty;
            public string Weapon = string.Empty;
            public bool IsHandheld;

            /// <summary>
            /// These lists are never saved; their names serve as the keys of the view's drop lists.
            /// </summary>
            [JsonIgnore] public List<string> load;
            [JsonIgnore] public List<string> ha_Hand_L;
            [JsonIgnore] public List<string> ha_Hand_R;
            [JsonIgnore] public List<string> ha_Pelvis_L;
            [JsonIgnore] public List<string> ha_Pelvis_R;
            [JsonIgnore] public List<string> ha_Spine1_B;
            [JsonIgnore] public List<string> browse_animation;
            [JsonIgnore] public List<string> weapon;
            [JsonIgnore] public List<string> emotion;

            /// <summary>
            /// A shallow copy, which is enough for the string and bool fields that a look saves;
            /// the ignored list fields refer to the same lists as the source.
            /// </summary>
            public AppearanceData Copy() => (AppearanceData)MemberwiseClone();
        }

        private const string FileName = "Editor/Appearance.json";

        /// <summary>
        /// The field names that ShowAll passes to the view, one for each saved field.
        /// </summary>
        private static readonly string[] Parts =
        {
            nameof(AppearanceData.Id), nameof(AppearanceData.Description), nameof(AppearanceData.ElementModel),
            nameof(AppearanceData.Hair), nameof(AppearanceData.Head), nameof(AppearanceData.Body),
            nameof(AppearanceData.Hand_L), nameof(AppearanceData.Hand_R), nameof(AppearanceData.Pelvis_F),
            nameof(AppearanceData.Pelvis_L), nameof(AppearanceData.Pelvis_R), nameof(AppearanceData.Spine1_B),
            nameof(AppearanceData.Weapon), nameof(AppearanceData.IsHandheld),
        };

        /// <summary>
        /// Keyed by look id; this is what Write saves and what the load list shows.
        /// </summary>
        private Dictionary<string, AppearanceData> appearances = new Dictionary<string, AppearanceData>();

        /// <summary>
        /// The look being edited, never a stored object itself, so unsaved edits leave appearances
        /// unchanged.
        /// </summary>
        private AppearanceData data = new AppearanceData();

        private new UIAppearanceEditor View => base.View as UIAppearanceEditor;

        /// <summary>
        /// The model of the view that previews animations and emotions.
        /// </summary>
        private ActorController Model => View.GetComponentInChildren<ActorController>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        public CtrlAppearanceEditor(UIAppearanceEditor view) : base(view)
        {
        }

        /// <summary>
        /// Reads the looks and fills every list; nothing is edited until a look is loaded or added.
        /// </summary>
        public void Initialization()
        {
            // Table rows fill only a look's model and part fields, leaving Weapon blank and
            // IsHandheld false. A repeated Id in the table makes ToDictionary throw.
            var table = Game.Data.Get<Appearance>().Values.ToDictionary(row => row.Id, row => new AppearanceData
            {
                Id = row.Id, Description = row.Description, ElementModel = row.ElementModel, Hair = row.Hair,
                Head = row.Head, Body = row.Body, Hand_L = row.Hand_L, Hand_R = row.Hand_R, Pelvis_F = row.Pelvis_F,
                Pelvis_L = row.Pelvis_L, Pelvis_R = row.Pelvis_R, Spine1_B = row.Spine1_B,
            });
            // A saved file replaces the table entirely as the source of looks, so table looks
            // missing from the file are not offered for loading.
            appearances = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, AppearanceData>>(File.ReadAllText(FilePath))
                : table;

            // The parts of the looks in the file and of the Appearance table.
            var looks = appearances.Values.Concat(table.Values).ToList();
            // One sorted list of every accessory part is shared by all five accessory drop lists,
            // so any accessory can go in any slot.
            List<string> accessories = looks.SelectMany(look => new[] { look.Hand_L, look.Hand_R, look.Pelvis_F, look.Pelvis_L, look.Pelvis_R, look.Spine1_B })
                .Where(part => !string.IsNullOrEmpty(part)).Distinct().OrderBy(part => part).Prepend(string.Empty).ToList();
            View.UpdateDropList(Options(looks.Select(look => look.ElementModel)), "elementModel");
            View.UpdateDropList(Options(looks.Select(look => look.Hair)), "hair");
            View.UpdateDropList(Options(looks.Select(look => look.Head)), "head");
            View.UpdateDropList(Options(looks.Select(look => look.Body)), "body");
            View.UpdateDropList(accessories, nameof(AppearanceData.ha_Hand_L));
            View.UpdateDropList(accessories, nameof(AppearanceData.ha_Hand_R));
            View.UpdateDropList(accessories, nameof(AppearanceData.ha_Pelvis_L));
            View.UpdateDropList(accessories, nameof(AppearanceData.ha_Pelvis_R));
            View.UpdateDropList(accessories, nameof(AppearanceData.ha_Spine1_B));
            // Weapon choices come from the Props ids whose type is Weapon, not from the looks.
            View.UpdateDropList(Options(Game.Data.Get<Props>().Values.Where(props => props.PropsType == PropsType.Weapon).Select(props => props.Id)), nameof(AppearanceData.weapon));
            View.UpdateDropList(CtrlAnimEffectEditor.Clips, nameof(AppearanceData.browse_animation));
            View.UpdateDropList(Enum.GetNames(typeof(EmotionType)).Prepend(string.Empty).ToList(), nameof(AppearanceData.emotion));
            UpdateLoadList();
            View.AnchorActive(false);
        }

        /// <summary>
        /// Drops empty values and duplicates, sorts the rest and puts a blank first. For example,
        /// ["b", "", "a", "b"] becomes ["", "a", "b"].
        /// </summary>
        private static List<string> Options(IEnumerable<string> values) =>
            values.Where(value => !string.IsNullOrEmpty(value)).Distinct().OrderBy(value => value).Prepend(string.Empty).ToList();

        private void UpdateLoadList() => View.UpdateDropList(appearances.Keys.OrderBy(id => id).Prepend(string.Empty).ToList(), nameof(AppearanceData.load));

        private void ShowAll()
        {
            View.AnchorActive(true);
            foreach (string part in Parts) View.UpdateView(data, part);
        }

        public void Add()
        {
            // A new blank look replaces data, and the load list is shown with its Id, which is
            // still empty.
            data = new AppearanceData();
            ShowAll();
            View.UpdateView(data.Id, nameof(AppearanceData.load));
        }

        public void Load(string id, int index)
        {
            if (!appearances.TryGetValue(id, out var look)) return;
            // A copy, so edits change the stored look only when it is saved.
            data = look.Copy();
            ShowAll();
        }

        /// <summary>
        /// Removes the loaded look from the file.
        /// </summary>
        public void Remove()
        {
            // Removes by the current Id, so after ChangeId it removes the look under the new id,
            // or nothing if no look has that id.
            if (!appearances.Remove(data.Id)) return;
            Write();
            data = new AppearanceData();
            UpdateLoadList();
            View.AnchorActive(false);
        }

        /// <summary>
        /// Refuses a look without an id; otherwise writes it with the others.
        /// </summary>
        public void Save()
        {
            if (string.IsNullOrEmpty(data.Id))
            {
                Debug.LogWarning("AppearanceEditor: 編號不可為空");
                return;
            }
            // Stored under the current Id as a fresh copy, so renaming a loaded look and saving
            // adds a second entry and keeps the old one.
            appearances[data.Id] = data.Copy();
            Write();
            UpdateLoadList();
            View.UpdateView(data.Id, nameof(AppearanceData.load));
            Debug.Log($"AppearanceEditor: saved {data.Id}");
        }

        private void Write()
        {
            // Creates the Editor folder when it is missing, then overwrites the file with every
            // look as indented JSON.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(appearances, Formatting.Indented));
        }

        public void ChangeId(string value) => data.Id = value;
        public void ChangeDescription(string value) => data.Description = value;
        public void ChangeElementModel(string value, int index) => data.ElementModel = value;
        public void ChangeHair(string value, int index) => data.Hair = value;
        public void ChangeHead(string value, int index) => data.Head = value;
        public void ChangeBody(string value, int index) => data.Body = value;
        public void ChangeHand_L(string value, int index) => data.Hand_L = value;
        public void ChangeHand_R(string value, int index) => data.Hand_R = value;
        public void ChangePelvis_L(string value, int index) => data.Pelvis_L = value;
        public void ChangePelvis_R(string value, int index) => data.Pelvis_R = value;
        public void ChangeSpine1_B(string value, int index) => data.Spine1_B = value;
        public void ChangeWeapon(string value, int index) => data.Weapon = value;
        public void Handheld(bool isOn) => data.IsHandheld = isOn;

        /// <summary>
        /// Plays the chosen clip on the model.
        /// </summary>
        public void BeowseAnimation(string value, int index)
        {
            if (!string.IsNullOrEmpty(value)) Model.PlayAnimation(value, null);
        }

        public void ChanegeEmotion(string value, int index) =>
            Model.ActorEmotion.Emotion = Enum.TryParse(value, out EmotionType emotion) ? emotion : EmotionType.General;
    }
}
