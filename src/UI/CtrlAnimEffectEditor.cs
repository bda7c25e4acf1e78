using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the animation-effect editor: an effect is an id (a number), an animation and
    /// events set at times of it; effects are kept in a file under the persistent data path, so a
    /// saved effect is listed again when the editor is reopened.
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
        /// Reads the saved effects and shows the playback state.
        /// </summary>
        public void RefreshAll()
        {
            effects = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, ModelAnimEffectEditor.Effect>>(File.ReadAllText(FilePath))
                : new Dictionary<string, ModelAnimEffectEditor.Effect>();
            Debug.Log($"AnimEffectEditor: {effects.Count} effects: {string.Join(", ", effects.Keys)}");
            View.PlayBar.UpdatePlayBar(model);
        }

        public void OnEffectIDInput(string text) => model.Current.Id = text;

        public void OnLoadClick(string id, int index)
        {
            if (!effects.TryGetValue(id, out var effect))
            {
                View.SetWarringText($"{id} ?");
                return;
            }
            model.Current = effect;
            model.SelectedEvent = null;
            View.SetWarringText(string.Empty);
        }

        public void OnAnimSelect(string animation, int index)
        {
            model.Current.Animation = animation;
            model.nowTime = 0;
        }

        /// <summary>
        /// Adds an event of this type at the current time of the animation.
        /// </summary>
        public void OnAddEvent(string type, int index)
        {
            if (string.IsNullOrEmpty(type)) return;
            model.SelectedEvent = new ModelAnimEffectEditor.EffectEvent { Type = type, Time = model.nowTime };
            model.Current.Events.Add(model.SelectedEvent);
        }

        public void OnEventNodePanelChange(string value, int index)
        {
            if (model.SelectedEvent != null) model.SelectedEvent.Value = value;
        }

        public void OnNodeColorChange(int color)
        {
            if (model.SelectedEvent != null) model.SelectedEvent.Color = color;
        }

        public void OnTryPlayClick() => PlayAnimation(model.SelectedEvent == null ? 0 : model.SelectedEvent.Time / model.maxTime, true);

        public void OnNewBtnClick()
        {
            model.Current = new ModelAnimEffectEditor.Effect();
            model.SelectedEvent = null;
            model.nowTime = 0;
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
                View.SetWarringText($"EffectID: {id}");
                return;
            }
            if (string.IsNullOrEmpty(model.Current.Animation))
            {
                View.SetWarringText("Animation");
                return;
            }
            effects[id] = model.Current;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(effects, Formatting.Indented));
            View.SetWarringText(string.Empty);
            Debug.Log($"AnimEffectEditor: saved {id} ({model.Current.Animation}, {model.Current.Events.Count} events)");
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
        /// Advances a playing animation; at its end it starts over when looping, else stops.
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
            View.PlayBar.UpdatePlayBar(model);
        }
    }
}
