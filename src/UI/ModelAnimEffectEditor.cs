using System.Collections.Generic;

namespace Fenratro.UI
{
    /// <summary>
    /// What the animation-effect editor edits: an effect (its id, the animation it belongs to and
    /// its events at their times) and the playback state of that animation.
    /// </summary>
    public class ModelAnimEffectEditor
    {
        public class EffectEvent
        {
            public string Type;
            public float Time;
            public string Value;
            public int Color;
        }

        public class Effect
        {
            public string Id = string.Empty;
            public string Animation = string.Empty;
            public List<EffectEvent> Events = new List<EffectEvent>();
        }

        public Effect Current = new Effect();

        public EffectEvent SelectedEvent;

        public float nowTime;
        public float maxTime = 1f;
        public bool isPlay;
        public bool isPause;
        public bool isLoop;
    }
}
