/*
 * Shows a tab, firing its UIDynamic's Show trigger when one is present, and refreshes the infinite
 * scroll with a new row count through UpdateWidget.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGTabScroll : WGTab
    {
        [SerializeField]
        WGInfiniteScroll loopScroll;
        private UIDynamic dynamic;

        protected override void Awake()
        {
            base.Awake();
            if (dynamic == null)
                dynamic = GetComponent<UIDynamic>();
        }
        /// <summary>
        /// Empty override, so the base Start never runs for this tab.
        /// </summary>
        protected override void Start()
        {
        }

        public override void Show()
        {
            base.Show();
            dynamic?.SetTrigger(GameConfig.Show);
        }

        public void UpdateWidget(int dataCount,bool isRest=false)
        {
            Show();
            loopScroll.UpdateWidget(dataCount, isRest);
        }


    }

}
