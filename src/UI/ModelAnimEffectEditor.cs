using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Fenratro.Animation;
using Fenratro.Flow;
using Newtonsoft.Json;

namespace Fenratro.UI
{
    /// <summary>
    /// What the animation-effect editor edits: an effect (its id, the animation it belongs to and
    /// its animator event nodes at their times) and the playback state of that animation.
    /// </summary>
    public class ModelAnimEffectEditor
    {
        public class Effect
        {
            public string Id = string.Empty;
            public string Animation = string.Empty;
            public List<AnimatorEventNode> EventList = new List<AnimatorEventNode>();

            /// <summary>
            /// A copy to edit, so the saved effect stays as it is until it is saved again.
            /// </summary>
            public Effect Copy() => JsonConvert.DeserializeObject<Effect>(JsonConvert.SerializeObject(this, AnimatorEventTrack.SerializeSetting), AnimatorEventTrack.SerializeSetting);
        }

        public Effect Current = new Effect();

        public AnimatorEventNode SelectedEvent;

        /// <summary>
        /// The time-line colour of each event (an index into WGEventNode's colours); editor only.
        /// </summary>
        public Dictionary<AnimatorEventNode, int> NodeColors = new Dictionary<AnimatorEventNode, int>();

        public float nowTime;
        public float maxTime = 1f;
        public bool isPlay;
        public bool isPause;
        public bool isLoop;

        /// <summary>
        /// The kinds of event that can be added, by the name of their EventNode attribute.
        /// </summary>
        public static readonly Dictionary<string, Type> EventTypes = typeof(AnimatorEventNode).Assembly.GetTypes()
            .Where(type => type.IsSubclassOf(typeof(AnimatorEventNode)) && !type.IsAbstract && type.GetCustomAttribute<EventNodeAttribute>() != null)
            .OrderBy(type => type.Name)
            .ToDictionary(type => type.GetCustomAttribute<EventNodeAttribute>().Name);

        public static string NameOf(AnimatorEventNode node) => node.GetType().GetCustomAttribute<EventNodeAttribute>()?.Name ?? node.GetType().Name;

        /// <summary>
        /// The values of an event that are edited as text: its saved fields of text, number,
        /// true/false or enum type.
        /// </summary>
        public static List<FieldInfo> ValuesOf(AnimatorEventNode node) => node.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(field => field.GetCustomAttribute<JsonIgnoreAttribute>() == null
                && (field.FieldType == typeof(string) || field.FieldType == typeof(float) || field.FieldType == typeof(int)
                    || field.FieldType == typeof(bool) || field.FieldType.IsEnum))
            .ToList();

        public static string LabelOf(FieldInfo field) => (field.GetCustomAttribute<InputFieldAttribute>()?.Name ?? field.Name).Replace("\n", " ");

        public static string TextOf(AnimatorEventNode node, FieldInfo field) => Convert.ToString(field.GetValue(node), CultureInfo.InvariantCulture) ?? string.Empty;

        /// <summary>
        /// Sets the field from the text; false (and the field unchanged) when the text is not a
        /// value of the field's type, such as an empty or non-numeric text for a number.
        /// </summary>
        public static bool TrySetValue(AnimatorEventNode node, FieldInfo field, string text)
        {
            Type type = field.FieldType;
            object value;
            if (type == typeof(string)) value = text;
            else if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) value = f;
            else if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) value = i;
            else if (type == typeof(bool) && bool.TryParse(text, out bool b)) value = b;
            else if (type.IsEnum && Enum.TryParse(type, text, true, out object e) && Enum.IsDefined(type, e)) value = e;
            else return false;
            field.SetValue(node, value);
            return true;
        }
    }
}
