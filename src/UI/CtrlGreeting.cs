/*
 * Holds an Npc model and, whenever SetModel replaces it, hands the new Npc to whatever view
 * callback is attached to UpdateView.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenratro.Data;
using System;
using System.Runtime.CompilerServices;

namespace Fenratro.UI
{
    public class CtrlGreeting : NotifyPropertyChangedController<Npc>
    {
        public Action<Npc> UpdateView;

        public CtrlGreeting(Npc model):base(model, null)
        {
        }

        public void SetModel(Npc npc)
        {
            Model = npc;
            // With no listener attached, the null-conditional call makes SetModel only store the
            // model.
            UpdateView?.Invoke(npc);
        }

        public void UpdateItem(GameObject go,int index)
        {
            if (Model == null)
            {
                return;
            }
        }
    }
}
