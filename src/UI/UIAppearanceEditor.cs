/*
 * Builds an appearance editor form in three anchored areas and sends every edit to a
 * CtrlAppearanceEditor. Start creates the controller first. CreateWidget then lays out the
 * toolbar, the load dropdown, the property fields and the browse section, binding each widget's
 * change event to a controller method. Last, Start asks the controller to initialize. Values come
 * back through UpdateView, which copies one named AppearanceData member into its widget, and
 * through UpdateDropList, which replaces one dropdown's options, so controller and view are
 * matched by member-name strings.
 */
namespace Fenratro.UI
{
    using Fenratro.Data;
    using Fenratro.Utility;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    /// <summary>
    /// Widgets are created in code at run time; only the three anchors below are serialized and
    /// assigned in the Inspector.
    /// </summary>
    public class UIAppearanceEditor : UIForm, IView
    {
        /// <summary>
        /// Area for the toolbar and the load dropdown; its width also sets the toolbar width.
        /// </summary>
        [SerializeField]
        private RectTransform toolbar_Anchor = null;

        /// <summary>
        /// Area for the id, description, base model and the part and accessory dropdowns;
        /// AnchorActive shows or hides it.
        /// </summary>
        [SerializeField]
        private RectTransform property_Anchor = null;

        /// <summary>
        /// Area for the animation, weapon and emotion browsing widgets and the handheld toggle;
        /// AnchorActive switches it together with property_Anchor.
        /// </summary>
        [SerializeField]
        private RectTransform bouns_Anchor = null;

        /// <summary>
        /// The widget fields below are null until CreateWidget assigns them, and most accesses in
        /// UpdateView and UpdateDropList go through ?., so a call arriving earlier does nothing for
        /// those widgets.
        /// </summary>
        private WGButtonBar toolbar;

        private WGInputDropDown load;

        private WGInputField id;

        private WGInputField description;

        private WGInputDropDown elementModel;

        private WGInputDropDown hair;

        private WGInputDropDown head;

        private WGInputDropDown body;

        private WGInputDropDown hand_L;

        private WGInputDropDown hand_R;

        private WGInputDropDown pelvis_F;

        private WGInputDropDown pelvis_L;

        private WGInputDropDown pelvis_R;

        private WGInputDropDown spine1_B;

        private WGInputDropDown browse_animation;

        private WGInputDropDown weapon;

        private WGInputDropDown emotion;

        private Toggle isHandheld;

        /// <summary>
        /// Created in Start with this view; every widget callback is bound to one of its methods.
        /// </summary>
        private CtrlAppearanceEditor controller;

        /// <summary>
        /// Placeholder text used by every search dropdown created in CreateWidget.
        /// </summary>
        private const string search = "搜尋";

        private const string browse = "瀏覽";

        protected override void Start()
        {
            // The controller must exist before CreateWidget, because turning controller.Add and
            // the other method groups into delegates throws NullReferenceException while
            // controller is null.
            controller = new CtrlAppearanceEditor(this);
            CreateWidget();
            // Runs after CreateWidget, so the widgets that UpdateView and UpdateDropList write
            // into already exist when initialization executes.
            controller.Initialization();
        }

        private void CreateWidget()
        {
            // Widgets created between BeginArea and its matching EndArea go into the given anchor,
            // so moving a widget between areas means moving its call between these pairs.
            FenratroUILayout.BeginArea(Vector3.zero, toolbar_Anchor);
            string[] textContents = { "新建", "移除", "存檔" };
            // Labels and actions are matched by index, so both arrays must keep the same length
            // and order: the first label runs controller.Add, the second Remove, the third Save.
            UnityAction[] actions = new UnityAction[] { controller.Add, controller.Remove, controller.Save };

            // The bar is 50 narrower than its anchor; for example, a 400-wide anchor gives a
            // 350-wide bar.
            toolbar = FenratroUILayout.ButtonBar(
            name: "toolbar",
            width: toolbar_Anchor.rect.width - 50,
            height: 10,
            position: Vector3.zero,
            textContent: textContents,
            action: actions);

            FenratroUILayout.Space(0f, 30f);

            load = FenratroUILayout.InputDropDown(
            name: "load",
            onValueChanged: controller.Load,
            placeholderText: search,
            label: "讀檔");
            // Init is called on each dropdown right after it is created and before any option list
            // is pushed into it.
            load.Init();

            FenratroUILayout.EndArea();


            FenratroUILayout.BeginArea(Vector3.zero, property_Anchor);

            FenratroUILayout.LableFeild(
            name: "separator",
            text: "============== 外觀 ===============",
            position: Vector3.zero);

            FenratroUILayout.Space();

            // Each change to the id or description text is passed straight to the controller.
            id = FenratroUILayout.InputField(
            name: "id",
            title: "編號",
            position: Vector3.zero,
            onValueChanged: controller.ChangeId);

            FenratroUILayout.Space();

            description = FenratroUILayout.InputField(
            name: "description",
            title: "描述",
            position: Vector3.zero,
            onValueChanged: controller.ChangeDescription);

            FenratroUILayout.Space();

            elementModel = FenratroUILayout.InputDropDown(
            name: "elementModel",
            onValueChanged: controller.ChangeElementModel,
            placeholderText: search,
            label: "素體模型");
            elementModel.Init();

            FenratroUILayout.Space();

            FenratroUILayout.LableFeild(
            name: "separator",
            text: "============== 部位 ===============",
            position: Vector3.zero);

            FenratroUILayout.Space();

            hair = FenratroUILayout.InputDropDown(
            name: "hair",
            onValueChanged: controller.ChangeHair,
            placeholderText: search,
            label: "頭髮");
            hair.Init();

            FenratroUILayout.Space();

            head = FenratroUILayout.InputDropDown(
            name: "head",
            onValueChanged: controller.ChangeHead,
            placeholderText: search,
            label: "頭部");
            head.Init();

            FenratroUILayout.Space();

            body = FenratroUILayout.InputDropDown(
            name: "body",
            onValueChanged: controller.ChangeBody,
            placeholderText: search,
            label: "身體");
            body.Init();

            FenratroUILayout.Space();

            FenratroUILayout.LableFeild(
            name: "separator",
            text: "============== 配件 ===============",
            position: Vector3.zero);

            FenratroUILayout.Space();

            // Accessory dropdowns; UpdateDropList refills their options under AppearanceData's ha_
            // member names rather than under these field names.
            hand_L = FenratroUILayout.InputDropDown(
            name: "hand_L",
            onValueChanged: controller.ChangeHand_L,
            placeholderText: search,
            label: "左手");
            hand_L.Init();

            FenratroUILayout.Space();

            hand_R = FenratroUILayout.InputDropDown(
            name: "hand_R",
            onValueChanged: controller.ChangeHand_R,
            placeholderText: search,
            label: "右手");
            hand_R.Init();

            FenratroUILayout.Space();

            pelvis_L = FenratroUILayout.InputDropDown(
            name: "pelvis_L",
            onValueChanged: controller.ChangePelvis_L,
            placeholderText: search,
            label: "腰部左邊");
            pelvis_L.Init();

            FenratroUILayout.Space();

            pelvis_R = FenratroUILayout.InputDropDown(
            name: "pelvis_R",
            onValueChanged: controller.ChangePelvis_R,
            placeholderText: search,
            label: "腰部右邊");
            pelvis_R.Init();

            FenratroUILayout.Space();

            spine1_B = FenratroUILayout.InputDropDown(
            name: "spine1_B",
            onValueChanged: controller.ChangeSpine1_B,
            placeholderText: search,
            label: "背後");
            spine1_B.Init();

            FenratroUILayout.EndArea();

            FenratroUILayout.BeginArea(Vector3.zero, bouns_Anchor);

            FenratroUILayout.LableFeild(
            name: "separator",
            text: "============ 瀏覽動畫 =============",
            position: Vector3.zero);

            FenratroUILayout.Space();

            // Animation choices go to the controller, but UpdateView has no case for
            // browse_animation, so only its option list is pushed back.
            browse_animation = FenratroUILayout.InputDropDown(
            name: "browse_animation",
            onValueChanged: controller.BeowseAnimation,
            placeholderText: search,
            label: "動畫");
            browse_animation.Init();

            FenratroUILayout.Space();

            FenratroUILayout.LableFeild(
            name: "separator",
            text: "============ 瀏覽武器 =============",
            position: Vector3.zero);

            FenratroUILayout.Space();

            FenratroUILayout.LableFeild(
            name: "separator",
            text: "(武器不會放在手上 / 腰部 / 背部當配件)",
            position: Vector3.zero);

            FenratroUILayout.Space();

            weapon = FenratroUILayout.InputDropDown(
            name: "weapon",
            onValueChanged: controller.ChangeWeapon,
            placeholderText: search,
            label: "武器");
            weapon.Init();

            FenratroUILayout.Space();

            FenratroUILayout.LableFeild(
            name: "separator",
            text: "============ 瀏覽表情 =============",
            position: Vector3.zero);

            FenratroUILayout.Space();

            emotion = FenratroUILayout.InputDropDown(
            name: "emotion",
            onValueChanged: controller.ChanegeEmotion,
            placeholderText: search,
            label: "表情");
            emotion.Init();

            FenratroUILayout.Space();

            isHandheld = FenratroUILayout.Toggle(
            name: "isHandheld",
            label: "手持武器 (在沒選擇武器的情況下無用)",
            position: Vector3.zero,
            onValueChanged: controller.Handheld);
            // The handheld toggle starts off each time the form is built.
            isHandheld.isOn = false;

            FenratroUILayout.EndArea();
        }

        /// <summary>
        /// Only the property and browse areas are switched; the toolbar area stays visible, so Add,
        /// Remove, Save and the load dropdown remain reachable.
        /// </summary>
        public void AnchorActive(bool isActive)
        {
            property_Anchor.gameObject.SetActive(isActive);
            bouns_Anchor.gameObject.SetActive(isActive);
        }


        /// <summary>
        /// name is the AppearanceData member that changed, and unknown names are ignored. Every
        /// case except load and emotion reads from data, so sender must be an AppearanceData for
        /// those cases; load and emotion instead pass sender.ToString() to SetCurrent.
        /// </summary>
        public void UpdateView(object sender, string name)
        {
            // as yields null instead of throwing when sender is some other type.
            var data = sender as CtrlAppearanceEditor.AppearanceData;

            switch (name)
            {
                // The case labels use nameof, so they follow a rename of the AppearanceData member
                // at compile time.
                case nameof(CtrlAppearanceEditor.AppearanceData.Id):
                    id?.SetText(data.Id);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Description):
                    description?.SetText(data.Description);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.ElementModel):
                    elementModel?.SetCurrent(data.ElementModel);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Hair):
                    hair?.SetCurrent(data.Hair);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Head):
                    head?.SetCurrent(data.Head);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Body):
                    body?.SetCurrent(data.Body);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Hand_L):
                    hand_L?.SetCurrent(data.Hand_L);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Hand_R):
                    hand_R?.SetCurrent(data.Hand_R);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Pelvis_F):
                    pelvis_F?.SetCurrent(data.Pelvis_F);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Pelvis_L):
                    pelvis_L?.SetCurrent(data.Pelvis_L);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Pelvis_R):
                    pelvis_R?.SetCurrent(data.Pelvis_R);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Spine1_B):
                    spine1_B?.SetCurrent(data.Spine1_B);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.Weapon):
                    weapon?.SetCurrent(data.Weapon);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.IsHandheld):
                    // Unity's Toggle raises onValueChanged when isOn changes from code, so any
                    // handler bound to it also fires here.
                    isHandheld.isOn = data.IsHandheld;
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.load):
                    load?.SetCurrent(sender.ToString());
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.emotion):
                    emotion?.SetCurrent(sender.ToString());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// name selects the dropdown whose options are replaced, and unmatched names do nothing.
        /// The first four cases match this view's own field names. The accessory, load, animation,
        /// weapon and emotion cases match AppearanceData member names such as ha_Hand_L, so the
        /// caller must send the string that fits.
        /// </summary>
        public void UpdateDropList(List<string> list, string name)
        {
            switch (name)
            {
                case nameof(elementModel):
                    elementModel?.UpdateDropList(list);
                    break;
                case nameof(hair):
                    hair?.UpdateDropList(list);
                    break;
                case nameof(head):
                    head?.UpdateDropList(list);
                    break;
                case nameof(body):
                    body?.UpdateDropList(list);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.ha_Hand_L):
                    hand_L?.UpdateDropList(list);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.ha_Hand_R):
                    hand_R?.UpdateDropList(list);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.ha_Pelvis_L):
                    pelvis_L?.UpdateDropList(list);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.ha_Pelvis_R):
                    pelvis_R?.UpdateDropList(list);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.ha_Spine1_B):
                    spine1_B?.UpdateDropList(list);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.load):
                    load?.UpdateDropList(list);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.browse_animation):
                    browse_animation.UpdateDropList(list);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.weapon):
                    weapon.UpdateDropList(list);
                    break;
                case nameof(CtrlAppearanceEditor.AppearanceData.emotion):
                    emotion.UpdateDropList(list);
                    break;
                default:
                    break;
            }
        }
    }
}
