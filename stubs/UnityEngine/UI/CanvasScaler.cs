// Stand-in for Unity's CanvasScaler and GraphicRaycaster (UnityEngine.UI): components that canvas
// views carry. Nothing is scaled or drawn and clicks come from the start script, so they hold nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour { }

    public class GraphicRaycaster : UIBehaviour { }
}
