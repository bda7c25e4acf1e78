/*
 * Drives a character's Unity Animator through an AnimatorOverrideController, so named state slots
 * such as "await" or "custom" can be swapped for clips loaded at runtime. It also keeps a static
 * table of animation event tracks loaded from effect files. Awake unwraps any override controllers
 * already on the prefab, records their clip pairs in originalClips, and wraps the base controller
 * in a fresh override; Override then reapplies those pairs before each new set of clips.
 * PlayCustom and PlayCustomAsync put a clip into the custom slot, fire the Custom trigger and
 * share one timer, pending callback and task source, so a new play settles the previous one.
 * Initial must run before tracks can be looked up by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Artemis.Interface;
using Fenratro;
using Fenratro.Animation;
using Fenratro.Data;
using Fenratro.Utility;
using UnityEngine;
using Newtonsoft.Json;
using System.Text;
using Newtonsoft.Json.Converters;
using Fenratro.Resource;
using Fenratro.Actor;

namespace Fenratro.Actor
{
    public partial class ActorController : MonoBehaviour, IComponent
    {
        /// <summary>
        /// Animator parameter names hashed once, so the property setters do no string hashing each
        /// time they run.
        /// </summary>
        public static class Params
        {
            public static readonly int Speed = Animator.StringToHash("Speed");
            public static readonly int Turn = Animator.StringToHash("Turn");
            public static readonly int RunStop = Animator.StringToHash("RunStop");
            public static readonly int Custom = Animator.StringToHash("Custom");
            public static readonly int CustomWeight = Animator.StringToHash("CustomWeight");
            public static readonly int LeaveCustom = Animator.StringToHash("LeaveCustom");
            public static readonly int UseAdvanceWalk = Animator.StringToHash("UseAdvanceWalk");
            public static readonly int Weapon = Animator.StringToHash("Weapon");
        }

        /// <summary>
        /// The lowercased member names ("await", "walk", "custom" and so on) are used as clip slot
        /// names in the override controller, so renaming a member changes which slot gets replaced.
        /// </summary>
        public enum State
        {
            Await,
            Walk,
            Run,
            Custom,
            TurnRight,
            TurnLeft
        }

        protected Animator animator;
        protected AnimatorOverrideController controller;
        AnimatorEventForwarder forwarder;
        protected ActorEmotion actoremotion;
        /// <summary>
        /// Pairs of original clip and its override, gathered from override controllers that were
        /// already on the Animator; Override writes them back first on every call.
        /// </summary>
        protected List<KeyValuePair<AnimationClip, AnimationClip>> originalClips = new List<KeyValuePair<AnimationClip, AnimationClip>>();
        //--- 動畫事件
        Dictionary<string, IAnimatorEventTrack> tracks = new Dictionary<string, IAnimatorEventTrack>();
        IAnimatorEventTrack currenttrack = null;
        //---
        public static readonly Dictionary<string, AnimatorEventTrack> EventTrack = new Dictionary<string, AnimatorEventTrack>();

        /// <summary>
        /// Returns null for any name that Initial did not load.
        /// </summary>
        public static AnimatorEventTrack GetEventTrackByName(string name)
        {
            if (EventTrack == null)
                return null;

            if (EventTrack.ContainsKey(name))
                return EventTrack[name];

            return null;
        }
        
        /// <summary>
        /// Reads a list file whose lines each name an effect track, then loads each named file,
        /// deserializes it and stores it under that line. A missing or empty file, a null result or
        /// any exception skips just that entry. That includes Add throwing on a repeated line.
        /// </summary>
        public static void Initial(IResourceProvider resource)
        {
            string filter = string.Format(GameConfig.EffectPath, GameConfig.Language, "EffectList.txt");
            byte[] rawdata = resource.LoadBytes(filter);
            if (rawdata == null)
                return;
            string json = Encoding.UTF8.GetString(rawdata);
            using (StringReader reader = new StringReader(json))
            {
                string strline = null;
                while ((strline = reader.ReadLine()) != null)
                {
                    rawdata = resource.LoadBytes(string.Format(GameConfig.EffectPathFormat, GameConfig.Language, strline));
                    if (rawdata == null || rawdata.Length == 0)
                        continue;

                    json = Encoding.UTF8.GetString(rawdata);
                    try
                    {
                        var track = JsonConvert.DeserializeObject<AnimatorEventTrack>(json, AnimatorEventTrack.SerializeSetting);
                        if (track == null) {
                            continue;
                        }
                        // Events are sorted by time so a track can be walked in order.
                        track.EventList.Sort((AnimatorEventNode a, AnimatorEventNode b) => a.time.CompareTo(b.time));
                        EventTrack.Add(strline, track);
                    }
                    catch
                    {
                    }
                }
            }
        }
      

        /// <summary>
        /// Cached on first use; ClearAll drops the cache so the next access fetches it again.
        /// </summary>
        public Animator Animator
        {
            get {
                if (animator == null)
                {
                    animator = gameObject.GetComponent<Animator>();
                }
                return animator;
            }
        }

        /// <summary>
        /// Searches the children on every access; nothing is cached.
        /// </summary>
        public WeaponAnimController[] WeaponAnimController {
            get {
                return gameObject.GetComponentsInChildren<WeaponAnimController>();
            }
        }

        /// <summary>
        /// Looks the behaviour up again on each access and names it after this GameObject, so
        /// forwarded events can be told apart by name.
        /// </summary>
        public AnimatorEventForwarder Forwarder {
            get {
                forwarder = Animator.GetBehaviour<AnimatorEventForwarder>();
                if (forwarder != null)
                    forwarder.name = gameObject.name;
                return forwarder;
            }
        }

        public ActorEmotion ActorEmotion {
            get
            {
                if (actoremotion == null)
                {
                    actoremotion = gameObject.GetComponentInChildren<ActorEmotion>();
                }
                return actoremotion;
            }
        }

        /// <summary>
        /// Reads or replaces the clip bound to a slot of the override controller by clip name; only
        /// usable after Awake has created the controller.
        /// </summary>
        public AnimationClip this[string index]
        {
            get => controller[index];
            set => controller[index] = value;
        }

        public float Speed
        {
            get => Animator.GetFloat(Params.Speed);
            set => Animator.SetFloat(Params.Speed, value);
        }

        public bool RunStop
        {
            // Any assigned value fires the trigger; the value itself is ignored.
            set => Animator.SetTrigger(Params.RunStop);
        }

        public float Turn
        {
            get => Animator.GetFloat(Params.Turn);
            set => Animator.SetFloat(Params.Turn, value);
        }

        public float CustomWeight
        {
            get => Animator.GetFloat(Params.CustomWeight);
            set => Animator.SetFloat(Params.CustomWeight, value);
        }

        /// <summary>
        /// 進場起始動畫
        /// </summary>
        protected virtual void Awake()
        {
            // Subclasses assign their controller before calling this, so it must run after the
            // Animator has its final controller. The new override wraps the innermost non-override
            // controller. The Animator property also fills the animator field used two lines
            // below.
            RuntimeAnimatorController animatorController = GetEffectiveController(Animator);
            controller = new AnimatorOverrideController(animatorController);
            animator.runtimeAnimatorController = controller;
        }

        bool is_loop_custom = false;
        public void OnEnable()
        {
            if (Forwarder)
            {
                Forwarder.StateUpdate += OnStateUpdate;
                Forwarder.StateEnter += OnStateEnter;
                Forwarder.StateExit += OnStateExit;
            }
        }

        /// <summary>
        /// Walks through nested override controllers until it reaches one that is not an override,
        /// asking each for its clip pairs on the way, and returns that base controller. For a plain
        /// controller the loop does not run and originalClips stays as it was.
        /// </summary>
        public RuntimeAnimatorController GetEffectiveController(Animator animator)
        {
            RuntimeAnimatorController current = animator.runtimeAnimatorController;
            AnimatorOverrideController overrideController = current as AnimatorOverrideController;
            while (overrideController != null)
            {
                overrideController.GetOverrides(originalClips);

                current = overrideController.runtimeAnimatorController;
                overrideController = current as AnimatorOverrideController;
            }
            return current;
        }

        /// <summary>
        /// Replace动画的核心方法
        /// </summary>
        /// <param name="overrideClips">动画替换列表</param>
        public virtual void Override(params (string, AnimationClip)[] overrideClips)
        {
            // Empty input returns before the remembered pairs are reapplied, so the controller is
            // left unchanged.
            if (overrideClips == null || overrideClips.Length == 0)
                return;
            // Restores the pairs from the prefab's own override controllers and skips any pair
            // with no override clip. Slots set by earlier calls that are not among these keys keep
            // their clips.
            for (int i = 0; i < originalClips.Count; i++)
            {
                if (originalClips[i].Value == null)
                    continue;
                controller[originalClips[i].Key] = originalClips[i].Value;
            }

            // Applied in array order, so a later entry for the same slot wins over an earlier one.
            for (int i = 0; i < overrideClips.Length; i++)
            {
                controller[overrideClips[i].Item1] = overrideClips[i].Item2;
            }
        }

        public virtual void ClearAll()
        {
                animator = null;
        }

        public void OverrideStand(string clipName)
        {
            AnimationClip clip = GetAnimationClip(clipName);
            if (clip == null)
                return;
            // Yields "await", the slot of the idle stand state.
            string standStateName = (State.Await).ToString().ToLower();
            Override((standStateName, clip));
        }

        /// <summary>
        /// Appends one pair for each mapping entry whose clip name is set and whose clip loads from
        /// GameConfig.AnimationPath; entries that fail are skipped.
        /// </summary>
        protected void OverrideAnimation(AnimationMapping mapping, List<(string, AnimationClip)> list)
        {
            foreach ((string moveName, string clipName) in mapping)
            {
                if (clipName.IsNullOrEmpty())
                    continue;

                var clip = Game.Resource.Load<AnimationClip>(GameConfig.AnimationPath + clipName + ".anim");
                if (clip == null){
                    continue;
                }
                list.Add((moveName, clip));
            }
        }

        // 依據玩家穿戴，動態調整Animation
        public virtual void OverrideDefault(CharacterExteriorData exterior, string weapon = "00")
        {
            var animClips = new List<(string, AnimationClip)>();

            // First letter of the lowercased gender, for example "f" if Gender prints as Female.
            string gender = exterior.Gender.ToString().ToLower().Substring(0, 1);
            string index = exterior.Id;
            foreach (State state in Enum.GetValues(typeof(State)))
            {
                string stateName = state.ToString().ToLower();
                // With gender "f", weapon "00" and state Walk this gives "f_stand00_walk00"; a
                // state with no clip file keeps its current clip.
                string clipName = string.Format("{0}_stand{1}_{2}00", gender, weapon, stateName);

                var clip = Game.Resource.Load<AnimationClip>(string.Format("Character/All_action/Animation/{0}.anim", clipName));
                if (clip != null)
                    animClips.Add((stateName, clip));
            }

            // Mapping clips are appended after the default ones, so Override applies them last and
            // they replace defaults for the same slot.
            if (!exterior.AnimMapId.IsNullOrEmpty())
            {
                var mapping = Game.Data.Get<AnimationMapping>(exterior.AnimMapId);
                if (mapping != null)
                    OverrideAnimation(mapping, animClips);
            }

            Override(animClips.ToArray());
        }

        public virtual void PlayCustom(AnimationClip clip, bool callStop, Action callback = null)
        {
            // Clearing both triggers first keeps a pending LeaveCustom or a second Custom from
            // firing against the new clip.
            Animator.ResetTrigger(Params.LeaveCustom);
            Animator.ResetTrigger(Params.Custom);

            controller[State.Custom.ToString().ToLower()] = clip;

            Animator.SetTrigger(Params.Custom);

            // Stored even when null, replacing any earlier pending callback; the old timer is
            // stopped so it cannot fire for the new clip.
            call_back = callback;
            if (timer != null)
            {
                timer.Stop();
            }
            if (callback != null)
            {
                // With callStop, the timer goes through StopCustomCallBack, which sends
                // LeaveCustom before running the callback. Otherwise the callback runs after
                // clip.length while the animator stays in the custom state.
                if (callStop)
                    timer = new Timer(clip.length, StopCustomCallBack);
                else
                    timer = new Timer(clip.length, callback);
                timer.Start();
            }
                
        }

        /// <summary>
        /// 播放動畫，可指定播放秒數
        /// </summary>
        public virtual void PlayCustom(AnimationClip clip, float time = 0f, Action callback = null)
        {
            // An earlier play that is still waiting has its callback run now, so each scheduled
            // callback runs once, either on time or when interrupted.
            if (call_back != null && timer != null)
            {
                call_back?.Invoke();
                call_back = null;
                timer.Stop();
            }

            Animator.ResetTrigger(Params.LeaveCustom);
            Animator.ResetTrigger(Params.Custom);
            controller[State.Custom.ToString().ToLower()] = clip;

            Animator.SetTrigger(Params.Custom);

            // 沒指定動畫播放時間，表示持續播放
            if (time <= 0)
                return;

            // Only here is a callback scheduled; with a positive time but no callback the clip
            // just plays on. For example, time 2 with a callback sends LeaveCustom after 2 seconds
            // and then calls it.
            if (time > 0 && callback != null)
            {
                call_back = callback;
                timer = new Timer(time, StopCustomCallBack);
                timer.Start();
            }
        }

        public virtual Task PlayCustomAsync(AnimationClip clip, float time = 0f)
        {
            // Settles the previous caller's task with false before the new play starts. The old
            // lambda's TrySetResult(true), run by PlayCustom when it interrupts, then does nothing
            // because that task is already complete.
            if (token != null && !token.Task.IsCompleted)
            {
                token.SetResult(false);
            }
            var current = new TaskCompletionSource<bool>();
            token = current;
            // With time 0 no timer is set, so the returned task completes only when a later play
            // or StopCustom settles it with false.
            PlayCustom(clip, time, () => current.TrySetResult(true));
            return current.Task;
        }

        Timer timer = null;
        Action call_back = null;
        TaskCompletionSource<bool> token;
        public virtual void StopCustomCallBack()
        {
            // Sends LeaveCustom, then clears the timer before invoking the stored callback, so a
            // new play started by that callback keeps its own timer.
            _StopCustom();
            if(timer != null)  timer.Stop();
            timer = null;
            call_back?.Invoke();
        }

        public virtual void StopCustom()
        {
            // Ends an awaited play with false; the timer and the stored callback are left as they
            // are.
            if (token != null && !token.Task.IsCompleted)
            {
                token.SetResult(false);
            }
            _StopCustom();
        }

        void _StopCustom()
        {
            // Uses the cached field rather than the Animator property, so nothing is sent until
            // the animator has been fetched. Nothing is sent to a disabled Animator or to one
            // without a controller.
            if (animator == null || !animator.isActiveAndEnabled || animator.runtimeAnimatorController == null)
                return;

            Animator.SetTrigger(Params.LeaveCustom);
        }

        public virtual AnimationClip GetAnimationClip(string clipName)
        {
            // Null or empty names return null before any load.
            if (string.IsNullOrEmpty(clipName))
                return null;

            string fname = GameConfig.AnimationPath + clipName + ".anim";
            var clip = Game.Resource.Load<AnimationClip>(fname);
            return clip;
        }

        /// <summary>
        /// 播放動畫，按照實際播放秒數
        /// </summary>
        public virtual AnimationClip PlayAnimation(string name, Action callback)
        {   
            // Loads from a fixed folder rather than GameConfig.AnimationPath, then plays for
            // exactly the clip's length so the callback runs right after LeaveCustom. Returns null
            // without playing if the clip is missing.
            var clip = Game.Resource.Load<AnimationClip>(string.Format("Character/All_action/Animation/{0}.anim", name));
            if (clip == null)
                return null;
            PlayCustom(clip, clip.length, callback);
            return clip;
        }

        protected virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        protected virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        /// <summary>
        /// Returns null when no track is loaded under the name, detected by comparing against the
        /// shared dummy instance.
        /// </summary>
        public AnimatorEventTrack GetAnimatorEventTrack(string name)
        {
            var track = GetTrack(name);
            if (track != DummyAnimatorEventTrack.Default)
            {
                return track as AnimatorEventTrack;
            }
            return (null);
        }

        IAnimatorEventTrack GetTrack(string name)
        {
            // The new track shares the stored EventList instance, so changes to its list show up
            // in the static table.
            if (EventTrack.ContainsKey(name))
            {
                return new AnimatorEventTrack()
                {
                    EventList = EventTrack[name].EventList,
                }; ;
            }
            return DummyAnimatorEventTrack.Default;
        }

        public Action<Animator, AnimatorStateInfo, int> OnWalkStateUpdate;
        public void PlayAnimation(float normalizedTime, AnimatorEventTrack track, bool isPlay, bool isPause)
        {

            // Jumps layer 0 to the state named "editor" at the given normalized time, for example
            // 0.5 for its midpoint. Events are updated only when playing and not paused.
            Animator.Play("editor", 0, normalizedTime);
            //播放動畫事件 
            if (track == null)
                return;

            if (!isPlay | isPause)
                return;
            track.Update(animator.gameObject, normalizedTime);
        }
    }
}
