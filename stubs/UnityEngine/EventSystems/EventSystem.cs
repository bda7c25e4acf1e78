// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): holds the selected object, sends
// select/deselect when it changes and update-selected to it every frame.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        /// <summary>The most recently enabled event system.</summary>
        public static EventSystem current { get; set; }

        private GameObject selected;
        private bool selecting;

        public GameObject currentSelectedGameObject => selected;

        /// <summary>True while SetSelectedGameObject is sending its select and deselect events.</summary>
        public bool alreadySelecting => selecting;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        /// <summary>
        /// Deselects the old object and selects the new one; ignored when it is already selected or
        /// when called from inside a select/deselect handler.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting) return;
            if (selected == this.selected) return;
            selecting = true;
            try
            {
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
                this.selected = selected;
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.selectHandler);
            }
            finally { selecting = false; }
        }

        protected override void OnEnable()
        {
            current = this;
        }

        protected override void OnDisable()
        {
            if (current == this) current = null;
        }

        protected virtual void Update()
        {
            if (selected != null)
                ExecuteEvents.Execute(selected, new BaseEventData(this), ExecuteEvents.updateSelectedHandler);
        }
    }
}
