/*
 * Starts a dialogue from a talk request. It looks up the talk by ID and opens the talk UI. When an
 * owner entity is given, it binds that entity into the conditions and behaviours of every talk
 * reachable from the first one. If the owner has an NPC state machine and NPC component, the
 * player turns toward it. An NPC that turns starts the dialogue only when its own turn completes;
 * otherwise the dialogue starts at once.
 */
using Artemis;
using Fenratro.Data;
using Fenratro.FSM;
using Fenratro.Features;
using Fenratro.FSM.NPC;
using Fenratro.FSM.Player;
using Fenratro.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Fenratro.Utility;

namespace Fenratro.Events
{
    /// <summary>
    /// 剧情對話事件處理器
    /// </summary>
    public class TalkEventHandler : GlobalEventHandler<TalkEventArgs>
    {
        /// <summary>
        /// 構造劇情對話事件處理器
        /// </summary>
        /// <param name="router">事件派發器</param>
        public TalkEventHandler(EventRouter router) : base(router) { }

        public override void OnEvent(TalkEventArgs args)
        {
            Talk talk = Game.Data.Get<Talk>(args.TalkId);
            // An unknown ID logs an error and opens no UI.
            if (talk == null)
            {
                Logger.Log($"找不到編號: {args.TalkId}的對話", Logger.LogLevel.ERROR);
                return;
            }

            UITalk ui = Game.UI.Open<UITalk>();
            Entity go = args.Owner;
            if (go != null)
            {
                // Bound to every reachable talk, not only the first, so each branch's condition
                // and behaviour sees the owner as "Entity".
                var unitTalks = GetAllTalk(talk);
                for (int i = 0; i < unitTalks.Count; i++)
                {
                    var play = unitTalks[i];
                    if (play.Condition != null)
                        play.Condition.SetVariable("Entity", go);
                    if (play.Behaviour != null)
                        play.Behaviour.SetVariable("Entity", go);
                }

                var player = Game.EntityManager.GetPlayerEntity();
                var playerFsm = player.GetComponent<PlayerStateMachine>();
                var playerFeature = player.GetComponent<ObjectComponent>();
                var unitFsm = go.GetComponent<NPCStateMachine>();
                var unitFeature = go.GetComponent<NpcComponent>();
                if (unitFsm != null && unitFeature != null)
                {
                    // Local positions with y set to zero give a horizontal direction from the
                    // player model to the NPC model; the NPC turns the opposite way, back toward
                    // the player.
                    Vector3 direction = unitFeature.Model.transform.localPosition - playerFeature.Model.transform.localPosition;
                    direction.y = 0;
                    playerFsm.SendEvent("TURN", new TrunEventArgs() { Direction = direction });
                    if (unitFeature.Behaviour.IsTurn)
                    {
                        unitFsm.SendEvent("TURN", new TrunEventArgs()
                        {
                            Direction = -direction,
                            OnCompleted = () => ui.SetFirstTalk(talk, args.OnViewHide, args.OnUIEnd),
                        });
                        // Returning here means SetFirstTalk runs once, from the NPC's turn
                        // callback.
                        return;
                    }
                }
            }
            ui.SetFirstTalk(talk, args.OnViewHide, args.OnUIEnd);
        }

        /// <summary>
        /// Depth-first walk over NextTalk and FailTalk links. Skipping talks already in the list
        /// stops cycles from looping forever; a talk pushed twice before it is popped appears twice
        /// in the result.
        /// </summary>
        private List<Talk> GetAllTalk(Talk talk)
        {
            List<Talk> list = new List<Talk>();
            Stack<Talk> stack = new Stack<Talk>();
            stack.Push(talk);
            while (stack.Count > 0)
            {
                Talk item = stack.Pop();
                list.Add(item);
                var nextTalks = item.NextTalk;
                if (nextTalks != null)
                {
                    int count = nextTalks.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (!list.Contains(nextTalks[i]))
                            stack.Push(nextTalks[i]);
                    }
                }
                if (item.FailTalk != null && !list.Contains(item.FailTalk))
                {
                    stack.Push(item.FailTalk);
                }
            }
            return list;
        }
    }
}
