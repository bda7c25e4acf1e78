/*
 * Fills the required Text component with the string table text for an id. The id comes either from
 * the Inspector, resolved at Start, or from SetString later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    [RequireComponent(typeof(Text))]
    public class WGStringTable : UIWidget
    {
        [SerializeField]
        private string id = "";

        /// <summary>
        /// The id is stored even when it is empty or Game.Data is not yet available, so a later
        /// Start can still resolve it. An empty id leaves the current text as it is.
        /// </summary>
        public void SetString(string id)
        {
            this.id = id;    
            if (id == string.Empty) return;
            if (Game.Data == null) return;
            UpdateString();
        }

        private void UpdateString()
        {
            var st = Game.Data.Get<Data.StringTable>(id);
            // An id with no table entry leaves the text unchanged.
            if (st == null) return;
            GetComponent<Text>().text = st.Text;
        }

        protected override void Start()
        {
            if (id == string.Empty) return;
            if (Game.Data == null) return;
            UpdateString();
        }
    }
}
