// The host's part of the start program, callable from tests: builds the first scene and runs the
// frame loop under a script, one command a line:
//   <KeyCode name>    the key goes down in the next frame and up after it (held while repeated)
//   click PATH        a pointer click on the active object whose hierarchy path ends with PATH
//   rightclick PATH   the same with the right mouse button
//   type PATH TEXT    the InputField at PATH takes TEXT as typed (PATH may be "quoted")
//   scroll PATH N     the mouse wheel over PATH turns N notches down (up if N is negative)
//   wait N            run N frames (an empty line runs one)
//   screen            print the active objects under the canvases, with the text each Text shows
//   # ...             a comment
// Every other command is followed by one frame. At the end of the script frames run until the game
// is idle and plays no cinematic (at most MaxIdleFrames), or until it asks to quit.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Fenratro.Global;
using Fenratro.UI;
using Object = UnityEngine.Object;

namespace Fenratro.Start
{
    public static class ScriptRunner
    {
        /// <summary>Views of the objects that the scripts only find in a scene, made when they exist.</summary>
        public static readonly string[] SceneViews = { "Camera/Camera Rig" };

        public const int MaxIdleFrames = 36000;

        private static GameObject hovered;

        /// <summary>Makes the first scene, runs the script, then runs until idle. Returns the exit code.</summary>
        public static int Run(TextReader script, TextWriter output, string form = null)
        {
            CreateScene(form);
            UnityEngine.Host.Step();
            string line;
            while (!UnityEngine.Host.QuitRequested && (line = script.ReadLine()) != null)
            {
                bool stepped = false;
                try { stepped = Execute(line, output); }
                catch (Exception e) { Debug.LogException(e); }
                if (!stepped) UnityEngine.Host.Step();
            }
            for (int i = 0; i < MaxIdleFrames && !UnityEngine.Host.QuitRequested && (!UnityEngine.Host.IsIdle || GameGlobal.IsInCinematic); i++)
                UnityEngine.Host.Step();
            output.Flush();
            return 0;
        }

        /// <summary>
        /// The scene objects from SceneViews, then the "Game" object carrying Fenratro.Game (its waiting
        /// continuations count as busy). With a form name the main state machine is stopped before its
        /// first frame (so the title never opens) and that form is opened through Game.UI instead.
        /// </summary>
        public static void CreateScene(string form = null)
        {
            hovered = null;
            foreach (string path in SceneViews)
            {
                var view = Resources.Load<GameObject>(path);
                if (view != null) Object.Instantiate(view).name = view.name;
            }
            new GameObject(GameConfig.MainGameObjectName).AddComponent<Game>();
            // a continuation that still waits (Awaiters) is work still to come
            UnityEngine.Host.AddFrameHook(() => FrameAwaiter.IsWaiting);
            if (form == null) return;
            if (Game.FSM != null) Game.FSM.gameObject.SetActive(false);
            Type type = typeof(UIForm).Assembly.GetTypes().FirstOrDefault(t => t.Name == form && typeof(UIForm).IsAssignableFrom(t));
            UIForm opened = null;
            try { if (type != null && Game.UI != null) opened = Game.UI.Open(type); }
            catch (Exception e) { Debug.LogException(e); }
            if (opened == null) Debug.LogError("Cannot open the form " + form);
        }

        /// <summary>Runs one script line. Returns true when the command ran its own frames.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return false;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "wait":
                    int frames = int.TryParse(rest, out int n) ? n : 1;
                    for (int i = 0; i < frames && !UnityEngine.Host.QuitRequested; i++) UnityEngine.Host.Step();
                    return true;
                case "click":
                    Click(rest, output);
                    return false;
                case "rightclick":
                    Click(rest, output, PointerEventData.InputButton.Right);
                    return false;
                case "type":
                    string path = rest, text = "";
                    if (rest.StartsWith("\""))
                    {
                        int end = rest.IndexOf('"', 1);
                        if (end > 0) { path = rest.Substring(1, end - 1); text = rest.Substring(end + 1).TrimStart(); }
                    }
                    else if (rest.IndexOf(' ') > 0)
                    {
                        path = rest.Substring(0, rest.IndexOf(' '));
                        text = rest.Substring(rest.IndexOf(' ') + 1);
                    }
                    TypeText(path, text, output);
                    return false;
                case "scroll":
                    int at = rest.LastIndexOf(' ');
                    int.TryParse(rest.Substring(at + 1), out int notches);
                    Scroll(at < 0 ? rest : rest.Substring(0, at), notches, output);
                    return false;
                case "screen":
                    Screen(output);
                    return false;
            }
            if (Enum.TryParse(line, true, out KeyCode key) && !int.TryParse(line, out _))
                UnityEngine.Host.PressKey(key);
            else
                output.WriteLine("Unknown command: " + line);
            return false;
        }

        /// <summary>The hierarchy path of an object, "(Clone)" left out of its names.</summary>
        public static string PathOf(GameObject go)
        {
            string path = Name(go);
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = Name(t.gameObject) + "/" + path;
            return path;
        }

        private static string Name(GameObject go) => go.name.Replace("(Clone)", "");

        /// <summary>The most recently made active object whose path ends with the given path (null if none).</summary>
        public static GameObject Find(string path)
        {
            path = path.Trim().Trim('/');
            return Object.FindObjectsOfType<GameObject>()
                .LastOrDefault(go => { string p = PathOf(go); return p == path || p.EndsWith("/" + path); });
        }

        /// <summary>
        /// Moves the pointer onto the object and clicks it: exit from the object under the pointer
        /// before, enter, down, up and click, each sent to the first handler from the object upwards.
        /// The mouse button goes down for Input in the next frame, as a key does.
        /// </summary>
        public static void Click(string path, TextWriter output, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            GameObject go = Find(path);
            if (go == null) { output.WriteLine("No active object at " + path); return; }
            Vector3 position = go.transform.position;
            // a world object is clicked where the main camera shows it, on the canvas's touch area over it
            if (go.GetComponentInParent<Canvas>() == null && Camera.main != null && Game.UI?.TouchController != null)
            {
                position = Camera.main.WorldToScreenPoint(position);
                go = Game.UI.TouchController.gameObject;
            }
            UnityEngine.Host.SetMousePosition(position);
            UnityEngine.Host.PressKey(button == PointerEventData.InputButton.Right ? KeyCode.Mouse1 : KeyCode.Mouse0);
            EventSystem es = EventSystem.current;
            var data = new PointerEventData(es) { button = button, position = position, clickCount = 1 };
            if (hovered != go)
            {
                if (hovered != null) ExecuteEvents.ExecuteHierarchy(hovered, data, ExecuteEvents.pointerExitHandler);
                hovered = go;
                ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerEnterHandler);
            }
            if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject)
                es.SetSelectedGameObject(null, data);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (pressed != null) ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
            if (clickHandler != null) ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>
        /// Turns the mouse wheel over the object: Unity's scroll delta is up, so notches down are
        /// negative; the event goes to the first scroll handler from the object upwards.
        /// </summary>
        public static void Scroll(string path, int notches, TextWriter output)
        {
            GameObject go = Find(path);
            if (go == null) { output.WriteLine("No active object at " + path); return; }
            UnityEngine.Host.SetMousePosition(go.transform.position);
            var data = new PointerEventData(EventSystem.current) { position = go.transform.position, scrollDelta = new Vector2(0, -notches) };
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.scrollHandler);
        }

        /// <summary>
        /// Selects the InputField at the path and types the text into it a character at a time:
        /// focusing selects the whole old text, so the first typed character replaces it; each
        /// character goes through onValidateInput and the character limit, and each change is
        /// reported. Then the edit ends (onEndEdit).
        /// </summary>
        public static void TypeText(string path, string text, TextWriter output)
        {
            GameObject go = Find(path);
            InputField field = go == null ? null : go.GetComponentInChildren<InputField>();
            if (field == null || !field.IsActive() || !field.IsInteractable()) { output.WriteLine("No input field at " + path); return; }
            field.Select();
            field.ActivateInputField();
            bool replace = true;
            foreach (char typed in text)
            {
                char c = field.onValidateInput != null ? field.onValidateInput(field.text, field.text.Length, typed) : typed;
                if (c == '\0') continue;
                string kept = replace ? "" : field.text;
                if (field.characterLimit > 0 && kept.Length >= field.characterLimit) continue;
                field.text = kept + c;
                replace = false;
            }
            field.DeactivateInputField();
        }

        /// <summary>
        /// Prints the active objects under the root canvases, indented, with the text each Text shows
        /// (and an InputField without a text component, its text).
        /// </summary>
        public static void Screen(TextWriter output)
        {
            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
                if (canvas.rootCanvas == canvas) Print(canvas.transform, 0, output);
        }

        private static void Print(Transform t, int depth, TextWriter output)
        {
            if (!t.gameObject.activeInHierarchy) return;
            string line = new string(' ', depth * 2) + Name(t.gameObject);
            Text text = t.GetComponent<Text>();
            InputField field = t.GetComponent<InputField>();
            string shown = text != null && text.enabled ? text.text : field != null && field.textComponent == null ? field.text : null;
            if (!string.IsNullOrEmpty(shown))
                line += ": \"" + shown.Replace("\n", "\\n") + "\"";
            output.WriteLine(line);
            for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, output);
        }
    }
}
