/*
 * Builds and drives an editor form for the event nodes of an animation effect. Awake creates a
 * CtrlAnimEffectEditor first, because CreateInfoPanel binds the info panel's widgets to its
 * handlers. It then initialises the widgets it just made, hooks the panel, play bar and time bar
 * events to the controller, and calls RefreshAll. The controller pushes data back through
 * UpdateView, naming the target widget by a field name. Event nodes on screen are clones of the
 * EventNode template kept in EventNodeList, and per-frame work is forwarded to the controller from
 * Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenratroUILayout = Fenratro.UI.FenratroUILayout;
using Effect = Fenratro.Animation.AnimatorEventNode;

namespace Fenratro.UI
{
    public class UIAnimEffectEditor : UIForm, IView
    {
        #region WIDGET
        public GameObject Info;
        public WGPlayerBar PlayBar;
        public Slider TimeBar;
        public WGEventNode EventNode;
        public List<WGEventNode> EventNodeList = new List<WGEventNode>();
        public Transform InfoStart;
        /// <summary>
        /// Assigned in CreateInfoPanel, so these stay null until Awake has called it.
        /// </summary>
        WGInputField EffectID;
        WGCheckInputDropDown EffectDesList;
        WGDropDown AttackerList;
        WGDropDown DefenderList;
        WGDropDown DefenderDistance;
        WGInputDropDown AnimList;
        WGCheckInputDropDown EventList;
        Text warringText;

        public WGEventNodePanel EventNodePanel;
        public WGUserSetPanel UserSetPanel;
        #endregion
        #region METHOD

        public void SetWarringText(string text)
        {
            this.warringText.text = text;
        }

        /// <summary>
        /// The sender's type depends on the name. EffectID takes a string and the drop-downs take a
        /// string list. AnimList takes a string to select or a list to replace its options.
        /// EventNodeList takes an Effect list that rebuilds every node, and EventNode takes one
        /// Effect to recolour. Direct casts throw on a mismatched sender, and unknown names are
        /// ignored.
        /// </summary>
        public void UpdateView(object sender, string name)
        {
            switch (name)
            {
                case nameof(EffectID): EffectID.SetText(sender as string); break;
                case nameof(EffectDesList): UpdateList(EffectDesList, (List<string>)sender); break;
                case nameof(EventList): UpdateList(EventList, (List<string>)sender); break;
                case nameof(AnimList):
                    if (sender is List<string> list) UpdateList(AnimList, list);
                    else AnimList.SetCurrent(sender as string);
                    break;
                case nameof(EventNodeList):
                    _clearEventNode();
                    foreach (Effect node in (List<Effect>)sender) _addEventNode(node);
                    break;
                case nameof(EventNode): _setNodeColor(sender as Effect); break;
            }
        }
     

        private void UpdateList(WGInputDropDown drop, List<string> list)
        {
            drop.UpdateDropList(list);
        }

        
        private void _addEventNode(Fenratro.Animation.AnimatorEventNode node)
        {
            _createWGEventNode().SetEventNode(node, Vector3.zero);
            _setNodeColor(node);
        }
       

        /// <summary>
        /// Destroys every clone immediately, then empties the list. The template itself is never in
        /// EventNodeList, so it survives.
        /// </summary>
        private void _clearEventNode()
        {
            for (int i = 0; i < EventNodeList.Count; i++)
            {
                _delEventNode(EventNodeList[i]);
            }
            EventNodeList.Clear();
        }
        
        private void _delEventNode(WGEventNode wgnode)
        {
            GameObject.DestroyImmediate(wgnode.gameObject);
        }

        /// <summary>
        /// Clones the template under the same parent with unit scale and zero local position, and
        /// registers the clone so that clearing and colour lookups find it.
        /// </summary>
        private WGEventNode _createWGEventNode()
        {
            GameObject obj = GameObject.Instantiate(EventNode.gameObject);
            obj.transform.parent = EventNode.transform.parent;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            WGEventNode node = obj.GetComponent<WGEventNode>();
            EventNodeList.Add(node);
            return node;
        }

        private void _setNodeColor(Fenratro.Animation.AnimatorEventNode node)
        {
            // Matches by the node each widget holds. When no widget holds it, nothing is coloured.
            EventNodeList.Find(wgnode => wgnode.node == node)?.SetColor(Controller.ColorOf(node));
        }
        #endregion
        #region CREATEINFO

        /// <summary>
        /// Lays out the widgets in order between BeginArea and EndArea, with Space calls between
        /// them. Each input reports to the Controller, so the Controller must already exist.
        /// </summary>
        protected void CreateInfoPanel()
        {
            FenratroUILayout.BeginArea(Vector3.zero, InfoStart);
            EffectID = FenratroUILayout.InputField("EffectID","9000100", new Vector3(0,30,0), this.Controller.OnEffectIDInput, null);
            FenratroUILayout.Space(0f, 10f);
            EffectDesList = FenratroUILayout.CheckInputDropDown("EffectDesList", "9000000", "9000102", "9000103"
            , new Vector3(0, 30, 0), this.Controller.OnLoadClick);
            FenratroUILayout.Space(0f, 10f);
            AnimList = FenratroUILayout.InputDropDown("AnimList","9000000","9000001",new Vector3(0, 30, 0),this.Controller.OnAnimSelect);
            FenratroUILayout.Space(0f, 10f);
            EventList = FenratroUILayout.CheckInputDropDown("EventList","9000000","9000003","9000002",new Vector3(0,30,0),this.Controller.OnAddEvent);
            FenratroUILayout.Space(0f, 10f);
            string[] lables ={"9000101","9000104"};
            UnityEngine.Events.UnityAction[] actions ={this.Controller.OnNewBtnClick ,this.Controller.OnSaveBtnClick };
            WGButtonBar buttonBar = FenratroUILayout.ButtonBar("ButtonBar", 200f,30f,new Vector3(0, 30, 0), lables, actions);
            FenratroUILayout.Space(0f, 50f);
            warringText = FenratroUILayout.LableFeild("warringText", "",new Vector3(0, 30, 0));
            warringText.color = Color.red;

            warringText.lineSpacing = -1f;
            warringText.alignment = TextAnchor.UpperLeft;
            FenratroUILayout.EndArea();
        }
        #endregion

        protected override void Awake()
        {
            base.Awake();
            this.Controller = new CtrlAnimEffectEditor(this);
            EventNodePanel.Init(Controller);
            UserSetPanel.Init(Controller);
            CreateInfoPanel();
            EventNodePanel.Init(this.Controller);
            // These Init calls come after CreateInfoPanel because the widgets are created there.
            AnimList.Init(Controller);
            EventList.Init(Controller);
            EffectDesList.Init(Controller);
            EventNodePanel.OnSelectValue += this.Controller.OnEventNodePanelChange;
            EventNodePanel.OnNodeColorChange += this.Controller.OnNodeColorChange;
            EventNodePanel.OnTryPlayClick += this.Controller.OnTryPlayClick;
            PlayBar.PlayBarClick += this.Controller.OnPlayBarClick;
            TimeBar.onValueChanged.AddListener(OnTimeBarChange);
            // Runs last, once every widget exists and every handler is bound.
            this.Controller.RefreshAll();
        }
        CtrlAnimEffectEditor Controller { get; set; }
        /// <summary>
        /// Scrubbing the time bar seeks the animation to the slider's normalized value.
        /// </summary>
        public  void OnTimeBarChange(float normalizedTime)
        {
            this.Controller.PlayAnimation(normalizedTime, false);
        }
        void Update()
        {
            this.Controller.Update();
        }

    }
}
