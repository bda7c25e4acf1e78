using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Fenratro.Animation;
using Fenratro.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the animation-effect editor: an effect is an id (a number), an animation and
    /// animator event nodes set at times of it; effects are kept in a file under the persistent
    /// data path, so a saved effect is listed again when the editor is reopened.
    /// </summary>
    public class CtrlAnimEffectEditor : UIController
    {
        private const string FileName = "Editor/AnimEffect.json";

        private readonly ModelAnimEffectEditor model = new ModelAnimEffectEditor();

        private Dictionary<string, ModelAnimEffectEditor.Effect> effects = new Dictionary<string, ModelAnimEffectEditor.Effect>();

        private new UIAnimEffectEditor View => base.View as UIAnimEffectEditor;

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        public CtrlAnimEffectEditor(UIAnimEffectEditor view) : base(view)
        {
        }

        /// <summary>
        /// Reads the saved effects and fills the lists: the saved effects, the animations the
        /// animation mappings name, and the kinds of event.
        /// </summary>
        public void RefreshAll()
        {
            effects = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, ModelAnimEffectEditor.Effect>>(File.ReadAllText(FilePath), AnimatorEventTrack.SerializeSetting)
                : new Dictionary<string, ModelAnimEffectEditor.Effect>();
            View.UpdateView(effects.Keys.OrderBy(id => id).ToList(), "EffectDesList");
            View.UpdateView(Clips, "AnimList");
            View.UpdateView(ModelAnimEffectEditor.EventTypes.Keys.ToList(), "EventList");
            ShowEffect();
        }

        /// <summary>
        /// The clips that the animation mappings name, after an empty entry.
        /// </summary>
        public static List<string> Clips => Game.Data.Get<AnimationMapping>().Values.SelectMany(mapping => mapping.Select(pair => pair.Item2))
            .Where(clip => !string.IsNullOrEmpty(clip)).Distinct().OrderBy(clip => clip).Prepend(string.Empty).ToList();

        private void ShowEffect()
        {
            View.UpdateView(model.Current.Id, "EffectID");
            View.UpdateView(model.Current.Animation, "AnimList");
            ShowEvents();
            View.PlayBar.UpdatePlayBar(model);
        }

        private void ShowEvents()
        {
            View.EventNodePanel.ShowEvents(model.Current.EventList, model.SelectedEvent, SelectedColor);
            View.UpdateView(model.Current.EventList, nameof(UIAnimEffectEditor.EventNodeList));
        }

        private int SelectedColor => ColorOf(model.SelectedEvent);

        /// <summary>
        /// The time-line colour of the event (an index into WGEventNode's colours).
        /// </summary>
        public int ColorOf(AnimatorEventNode node) => node != null && model.NodeColors.TryGetValue(node, out int color) ? color : 0;

        public void OnEffectIDInput(string text) => model.Current.Id = text;

        public void OnLoadClick(string id, int index)
        {
            if (!effects.TryGetValue(id, out var effect))
            {
                View.SetWarringText($"{id} ?");
                return;
            }
            model.Current = effect.Copy();
            model.SelectedEvent = model.Current.EventList.FirstOrDefault();
            model.nowTime = 0;
            View.SetWarringText(string.Empty);
            ShowEffect();
        }

        public void OnAnimSelect(string animation, int index)
        {
            if (model.Current.Animation == animation) return;
            model.Current.Animation = animation;
            model.nowTime = 0;
            View.PlayBar.UpdatePlayBar(model);
        }

        /// <summary>
        /// Adds an event of this kind at the current time of the animation and chooses it.
        /// </summary>
        public void OnAddEvent(string name, int index)
        {
            if (!ModelAnimEffectEditor.EventTypes.TryGetValue(name ?? string.Empty, out Type type)) return;
            var node = (AnimatorEventNode)Activator.CreateInstance(type);
            node.time = model.maxTime > 0 ? model.nowTime / model.maxTime : 0;
            model.Current.EventList.Add(node);
            model.Current.EventList.Sort((a, b) => a.time.CompareTo(b.time));
            model.SelectedEvent = node;
            ShowEvents();
        }

        /// <summary>
        /// Chooses the event at this index of the effect's events.
        /// </summary>
        public void OnEventNodePanelChange(string value, int index)
        {
            if (index < 0 || index >= model.Current.EventList.Count) return;
            model.SelectedEvent = model.Current.EventList[index];
            View.EventNodePanel.ShowValues(model.SelectedEvent, SelectedColor);
        }

        /// <summary>
        /// Sets a value of an event from its text; a text that is no value of its type is refused
        /// with a warning and the value stays as it was.
        /// </summary>
        public void OnValueInput(AnimatorEventNode node, FieldInfo field, string text)
        {
            if (!ModelAnimEffectEditor.TrySetValue(node, field, text))
            {
                View.SetWarringText($"{ModelAnimEffectEditor.LabelOf(field)}: {text} ?");
                return;
            }
            View.SetWarringText(string.Empty);
            if (field.Name == nameof(AnimatorEventNode.time))
            {
                model.Current.EventList.Sort((a, b) => a.time.CompareTo(b.time));
                View.EventNodePanel.ShowList(model.Current.EventList, model.SelectedEvent);
                View.UpdateView(model.Current.EventList, nameof(UIAnimEffectEditor.EventNodeList));
            }
        }

        public void OnNodeColorChange(int color)
        {
            if (model.SelectedEvent == null) return;
            model.NodeColors[model.SelectedEvent] = color;
            View.UpdateView(model.SelectedEvent, nameof(UIAnimEffectEditor.EventNode));
        }

        public void OnTryPlayClick() => PlayAnimation(model.SelectedEvent == null ? 0 : model.SelectedEvent.time, true);

        public void OnNewBtnClick()
        {
            model.Current = new ModelAnimEffectEditor.Effect();
            model.SelectedEvent = null;
            model.nowTime = 0;
            View.SetWarringText(string.Empty);
            ShowEffect();
        }

        /// <summary>
        /// Refuses an effect whose id is empty or not a number, or that has no animation;
        /// otherwise writes it with the others.
        /// </summary>
        public void OnSaveBtnClick()
        {
            string id = model.Current.Id;
            if (string.IsNullOrEmpty(id) || !long.TryParse(id, out _))
            {
                View.SetWarringText($"EffectID: {id} ?");
                return;
            }
            if (string.IsNullOrEmpty(model.Current.Animation))
            {
                View.SetWarringText("Animation ?");
                return;
            }
            effects[id] = model.Current.Copy();
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(effects, Formatting.Indented, AnimatorEventTrack.SerializeSetting));
            View.SetWarringText(string.Empty);
            View.UpdateView(effects.Keys.OrderBy(key => key).ToList(), "EffectDesList");
            Debug.Log($"AnimEffectEditor: saved {id} ({model.Current.Animation}, {model.Current.EventList.Count} events)");
        }

        public void OnPlayBarClick(GameObject button)
        {
            WGPlayerBar bar = View.PlayBar;
            if (button == bar.BtnPlay.gameObject) { model.isPlay = true; model.isPause = false; }
            else if (button == bar.BtnPause.gameObject) model.isPause = !model.isPause;
            else if (button == bar.BtnLoop.gameObject) model.isLoop = !model.isLoop;
            bar.UpdatePlayBar(model);
        }

        public void PlayAnimation(float normalizedTime, bool play)
        {
            model.nowTime = Mathf.Clamp01(normalizedTime) * model.maxTime;
            model.isPlay = play;
            View.PlayBar.UpdatePlayBar(model);
        }

        /// <summary>
        /// Advances a playing animation, the time bar with it; at its end it starts over when
        /// looping, else stops.
        /// </summary>
        public void Update()
        {
            if (!model.isPlay || model.isPause) return;
            model.nowTime += Time.deltaTime;
            if (model.nowTime >= model.maxTime)
            {
                model.nowTime = model.isLoop ? 0 : model.maxTime;
                model.isPlay = model.isLoop;
            }
            View.TimeBar.SetValueWithoutNotify(model.nowTime / model.maxTime);
            View.PlayBar.UpdatePlayBar(model);
        }
    }
}
