/*
 * Marks one animation event on a timeline. SetEventNode binds the node and positions it, SetColor
 * tints it from a shared palette, and a pointer press reports the bound node through OnNodeClick.
 */
using System;
using Fenratro.Animation;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public class WGEventNode : UIWidget, IDragHandler, IPointerDownHandler
    {
        public Button Btn;
        public Image Image;
        public Text Text;
        /// <summary>
        /// Static, so the palette is built on the first SetColor and shared by every node.
        /// </summary>
        public static List<Color> ColorList;
        public AnimatorEventNode node = null;

        public Action<AnimatorEventNode> OnNodeClick;
        public Action<float> OnNodeDrag;

        /// <summary>
        /// These fields set the layout: x spans minX to maxX by the node's time, and y is baseY
        /// plus level rows of levelY.
        /// </summary>
        float levelY = 50;
        float baseY = 10;
        float minX = 0;
        float maxX = 1000;
        int minLevel = 0;
        int maxLevel = 8;
        int level = 5;
        public override void Init(UIController controller)
        {
            base.Init(controller);
        }

        void initColorLisr()
        {
            if (ColorList != null)
                return;
            ColorList = new List<Color>();
            ColorList.Add(Color.white);
            ColorList.Add(Color.green);
            ColorList.Add(Color.red);
            ColorList.Add(Color.black);
            ColorList.Add(Color.yellow);
            ColorList.Add(Color.blue);
            ColorList.Add(Color.magenta);
            ColorList.Add(Color.gray);
            ColorList.Add(Color.cyan);
        }

        /// <summary>
        /// Binds the node and places it on the time line by its time, pos from the line's origin.
        /// </summary>
        public void SetEventNode(AnimatorEventNode node, Vector3 pos)
        {
            this.node = node;
            // Mathf.Lerp clamps time to 0..1. With the defaults, time 0.25 gives x 250, and y is
            // always 10 + 5 × 50 = 260, both added to pos.
            transform.localPosition = pos + new Vector3(Mathf.Lerp(minX, maxX, node.time), baseY + level * levelY, 0);
            Text.text = ModelAnimEffectEditor.NameOf(node);
            gameObject.SetActive(true);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // If no node has been bound yet, this passes null.
            OnNodeClick?.Invoke(node);
        }

        public void SetColor(int idx)
        {
            initColorLisr();
            // idx must be 0 to 8, the nine palette entries.
            Image.color = ColorList[idx];
        }

        public void OnDrag(PointerEventData eventData)
        {

        }

        public override void Hide()
        {
            base.Hide();
        }
    }
}
