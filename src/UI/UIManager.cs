/*
 * Owns the UI roots. Initialize instantiates the main Canvas, a Canvas3D for world-space forms and
 * the EventSystem, then takes the Canvas's first three children as the Back, Middle and Front
 * layers. Forms are tracked one per concrete type in a dictionary that Add, Remove and Close
 * maintain. Open brings a registered form to the front, or else instantiates its prefab by type
 * name and parents it according to its depth. Helpers open and hide the resident forms and the
 * team member panel, queue prompt messages, place the speech bubble, and open a message window
 * with a result callback.
 */
using System;
using System.Collections.Generic;
using Fenratro.Utility;
using Fenratro.Resource;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Fenratro.Controller;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIManager : Ninject.IInitializable
    {
        /// <summary>
        /// Keyed by concrete form type. A null value is a slot left by Close.
        /// </summary>
        private Dictionary<Type, UIForm> dictionary = new Dictionary<Type, UIForm>();

        // UI畫面會持續開啟
        private Type[] residentUI = new Type[] { typeof(UIDate), typeof(UIQuest) };
        /// <summary>
        /// Kept out of residentUI because it opens only when IsShowExploreInfo is set, yet
        /// HideResidentUI still hides it.
        /// </summary>
        private Type teamMemeber = typeof(UITeamMember);

        /// <summary>
        /// These two forms are opened on first use and then reused.
        /// </summary>
        private UIPromptMessage prompt_message = null;
        private UISpeechBubble speech_bubble = null;

        #region UI組件

        [Ninject.Inject]
        public IResourceProvider Resource { private get; set; }

        public Canvas Canvas { get; private set; }

        public Canvas Canvas3D { get; private set; }

        public EventSystem EventSystem { get; private set; }

        public TouchController TouchController { get; private set; }

        public Transform Back { get; private set; }

        public Transform Middle { get; private set; }

        public Transform Front { get; private set; }

        #endregion UI組件

        /// <summary>
        /// Each prefab load is checked. A missing one logs an error and returns early, leaving
        /// every property unset.
        /// </summary>
        public void Initialize()
        {
            string path = "UI/Canvas";
            GameObject canvasPrefab = Resource.Load<GameObject>(path);
            if (canvasPrefab == null)
            {
                Logger.Log(string.Format("找不到路徑: {0} 的prefab", path), Logger.LogLevel.ERROR, "white");
                return;
            }

            GameObject canvasObj = canvasPrefab.Instantiate();

            path = "UI/Canvas3D";
            canvasPrefab = Resource.Load<GameObject>(path);
            if (canvasPrefab == null)
            {
                Logger.Log(string.Format("找不到路徑: {0} 的prefab", path), Logger.LogLevel.ERROR, "white");
                return;
            }

            GameObject canvasObj3D = canvasPrefab.Instantiate();
            
            path = "UI/EventSystem";
            GameObject eventSystemPrefab = Resource.Load<GameObject>(path);
            if (eventSystemPrefab == null)
            {
                Logger.Log(string.Format("找不到路徑: {0} 的prefab", path), Logger.LogLevel.ERROR, "white");
                return;
            }

            GameObject eventSystemObj = eventSystemPrefab.Instantiate();

            Canvas = canvasObj.GetComponent<Canvas>();
            Canvas3D = canvasObj3D.GetComponent<Canvas>();
            EventSystem = eventSystemObj.GetComponent<EventSystem>();
            TouchController = canvasObj.GetComponentInChildren<TouchController>();

            // Depends on the Canvas prefab's child order: index 0 is back, 1 is middle and 2 is
            // front.
            Back = Canvas.transform.GetChild(0);
            Middle = Canvas.transform.GetChild(1);
            Front = Canvas.transform.GetChild(2);
        }

        public void SetParent(Transform t, UIForm.Depth depth)
        {
            switch (depth)
            {
                case UIForm.Depth.Back:
                    t.SetParent(Back, false);
                    t.localScale = Vector3.one;
                    break;
                case UIForm.Depth.Middle:
                    t.SetParent(Middle, false);
                    t.localScale = Vector3.one;
                    break;
                case UIForm.Depth.Front:
                    t.SetParent(Front, false);
                    t.localScale = Vector3.one;
                    break;
                case UIForm.Depth.World:
                    t.SetParent(Canvas3D.transform, false);
                    // World-depth forms are scaled to 1/100, so 100 UI units span one world unit.
                    t.localScale = Vector3.one / 100f;
                    break;
            }
        }

        internal void Add(UIForm form)
        {
            lock (dictionary)
            {
                // An existing non-null registration wins, so a second instance of the same type is
                // not recorded. A null slot left by Close is filled again.
                if (dictionary.ContainsKey(form.GetType()) && dictionary[form.GetType()] != null)
                {
                    return; // already exists
                }
                if (dictionary.ContainsKey(form.GetType()))
                {
                    dictionary[form.GetType()] = form;
                }
                else
                    dictionary.Add(form.GetType(), form);
            }
        }

        internal void Remove(UIForm form)
        {
            lock (dictionary)
            {
                // Removes the entry for the type, whichever instance is registered under it.
                dictionary.Remove(form.GetType());
            }
        }

        public T Get<T>() where T : UIForm
        {
            // Returns null when nothing of that type is registered.
            return Get(typeof(T)) as T;
        }

        public UIForm Get(Type type)
        {
            if (dictionary.ContainsKey(type)) return dictionary[type];
            else return null;
        }

        public T Open<T>() where T : UIForm
        {
            return Open(typeof(T)) as T;
        }

        public UIForm Open(Type type)
        {
            // When IsLoadUI is off, every open request returns null.
            if (!GameConfig.IsLoadUI)
                return null;

            if (dictionary.ContainsKey(type) && dictionary[type] != null)
            {
                // A registered form moves to the last sibling of its layer, so it draws on top
                // there.
                dictionary[type].transform.SetAsLastSibling();
                dictionary[type].Show();
                return dictionary[type];
            }
            else
            {
                // The path is built from the type name, so UIMessageWindow loads
                // "UI/UIFrom/UIMessageWindow.prefab".
                GameObject prefab = Resource.Load<GameObject>("UI/UIFrom/" + type.Name + ".prefab");

                if (!prefab) return null;
                prefab = GameObject.Instantiate(prefab);
                UIForm uiForm = prefab.GetComponent<UIForm>();

                if (!uiForm) return null;

                // The parent is chosen by the form's own depth setting before it is moved to the
                // front and shown.
                SetParent(uiForm.transform, uiForm.depth);
                uiForm.transform.SetAsLastSibling();
                uiForm.Show();
                return uiForm;
            }
        }

        public void HideAll()
        {
            HideResidentUI();
            Hide<UINurturance>();
        }

        public void Close<T>() where T : UIForm
        {
            Type type = typeof(T);
            if (dictionary.ContainsKey(type) && dictionary[type] != null)
            {
                dictionary[type].Close();
                // The key stays in place with a null value, which lets Add register a new instance
                // later.
                dictionary[type] = null;
            }
        }

        public void Hide<T>() where T : UIForm
        {
            Type type = typeof(T);
            Hide(type);
        }

        public void Hide(Type type)
        {
            if (dictionary.ContainsKey(type) && dictionary[type] != null)
            {
                dictionary[type].Hide();
            }
        }

        public void OpenMessageWindow(string message, Action<bool> onResult = null, bool isSingleBtn = false)
        {
            var window = Open<UIMessageWindow>();
            // Subscribing a null onResult adds no handler.
            window.OnResult += onResult;
            window.IsSingleBtn = isSingleBtn;
            window.OpenWindow(message);
        }

        public void OpenResidentUI()
        {
            for (int i = 0; i < residentUI.Length; i++)
            {
                Open(residentUI[i]);
            }
        }

        public void HideResidentUI()
        {
            for (int i = 0; i < residentUI.Length; i++)
            {
                Hide(residentUI[i]);
            }
            Hide(teamMemeber);
        }

        // 開啟成員資訊
        public void OpenTeamMemeberUI()
        {
            if (GameConfig.IsShowExploreInfo)
            {
                Open(teamMemeber);
            }
            else
                Hide(teamMemeber);
        }

        // 關閉成員資訊
        public void HideTeamMemeberUI()
        {
            Hide(teamMemeber);
        }

        public void AddMessage(string text, UIPromptMessage.PromptType type = UIPromptMessage.PromptType.Normal)
        {
            if (prompt_message == null)
                prompt_message = Open<UIPromptMessage>();
            prompt_message.AddPromptMessage(text, type);
        }

        public void SetSpeechBubble(Transform _target, float _height, bool _isShow = true)
        {
            if (speech_bubble == null)
            {
                speech_bubble = Open<UISpeechBubble>();
                // Sibling index 1 places the bubble second within its layer when it is first
                // created.
                speech_bubble.transform.SetSiblingIndex(1);
            }
            speech_bubble.SetSpeechBubble(_target, _height, _isShow);
        }

        public static Vector3 WorldToUIPosition(Vector3 position)
        {
            RectTransform parentRect = Game.UI.Canvas.GetComponent<RectTransform>();
            // Gives the main camera's screen-pixel position with depth set to 0, in screen space
            // rather than canvas-local coordinates.
            Vector2 screenPosition = Game.MainCamera.Camera.WorldToScreenPoint(position);
            Vector2 localPos = new Vector2(screenPosition.x, screenPosition.y);
            return new Vector3(localPos.x, localPos.y, 0);
        }
    }
}
