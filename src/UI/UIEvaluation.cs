/*
 * Evaluation results screen. Showing it signals the game state machine, pushes the screen onto the
 * input stack and blurs the main camera; closing it reverses these steps and starts movie playback
 * through CtrlEvaluation once the blur finishes. Data flows from SetEvaluation into the
 * controller, which fills the screen through UpdateEvaluation. The controller is created in Show,
 * so Show must run before SetEvaluation, SetMovieId or the blur callback.
 */
using Fenratro.Events;

namespace Fenratro.UI
{
    public class UIEvaluation : UIForm
    {
        [UnityEngine.SerializeField]
        private WGText title;

        [UnityEngine.SerializeField]
        private WGEvaluationPoint[] evaluationPoint;

        [UnityEngine.SerializeField]
        private WGEvaluationReward[] evaluationReward;

        [UnityEngine.SerializeField]
        private WGImage level;

        [UnityEngine.SerializeField]
        private WGImage levelLighting;

        /// <summary>
        /// While this object is active, Hide returns at once, so the screen cannot be closed.
        /// </summary>
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject transitions;

        private CtrlEvaluation controller;


        private UIDynamic dynamic;
        /// <summary>
        /// Caches the UIDynamic on the same object; SetEvaluation fires its Show trigger.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (dynamic == null)
            {
                dynamic = GetComponent<UIDynamic>();
            }
        }
        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlEvaluation(this);
            }
            // CINEMATIC_END is sent before the input push and UI after it.
            Game.FSM.SendEvent("CINEMATIC_END");
            Input?.Push(this);
            Game.FSM.SendEvent("UI");
            Game.MainCamera.Blur(false, 0.5f, null, 1.5f);
            base.Show();

            SetInputSelectable(GetComponent<Controller.InputSelectable>());
        }

        public override void Hide()
        {
            if (transitions.activeSelf) return;
            base.Hide();
            // OnBlurOnComplete is the completion callback, so the movie starts only after this
            // blur ends.
            GameCamera.Blur(true, 0.5f, OnBlurOnComplete, 1.5f);
            FSM.SendEvent("UI_END");

            Input?.Pop(this);
        }

        public void OnBlurOnComplete()
        {
            controller.PlayMovie();
        }

        public void SetEvaluation(string id, bool[] results)
        {
            controller.SetEvaluation(id, results);
            dynamic.SetTrigger(GameConfig.Show);
        }

        public void PlaySound()
        {
            Events.SoundEventArgs sea = new Events.SoundEventArgs();
            sea.Parent = Game.UI.Canvas.gameObject;
            sea.SoundPath = GameConfig.UISoundFolder + "UISE_Select02.wav";
            sea.Delay = 0;
            sea.Is3D = false;
            sea.SoundVolume = 1;
            Game.Event.Send(sea);
        }

        public void SetMovieId(string movieid)
        {
            controller.SetMovieId(movieid);
        }
        #region NGUI

        public void UpdateEvaluation(EvaluationInfo evaluationInfo)
        {
            title.Text = evaluationInfo.Title;
            // Both loops run over the serialized widget arrays, so the info arrays need at least
            // as many entries. Point entries are (text, sprite) and reward entries are (sprite,
            // text).
            for (int i = 0; i < evaluationPoint.Length; i++)
            {
                (string text, UnityEngine.Sprite sprite) = evaluationInfo.EvalustionPoint[i];
                evaluationPoint[i].UpdateWidget(text, sprite);
            }
            for (int i = 0; i < evaluationReward.Length; i++)
            {
                (UnityEngine.Sprite sprite, string text) = evaluationInfo.EvalustionReward[i];
                evaluationReward[i].UpdateWidget(sprite, text);
            }
            level.Sprite = evaluationInfo.Level;
            levelLighting.Sprite = evaluationInfo.LevelLightong;
        }

        public void UpdateView(object sender, string name)
        {
        }
        #endregion

        /// <summary>
        /// Cancel closes the screen and skips the base handler; every other key goes to the base
        /// handler.
        /// </summary>
        public override void OnKeyDown(Controller.Key key)
        {
            switch (key)
            {
                case Controller.Key.Cancel:
                    Hide();
                    return;
                default:
                    break;
            }
            base.OnKeyDown(key);
        }
    }
}
