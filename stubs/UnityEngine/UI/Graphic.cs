// Stand-in for Unity's Graphic and MaskableGraphic (UnityEngine.UI): a UI element's colour and
// raycast flag. Nothing is drawn; a dirty mesh is rebuilt through the mesh effects on the object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// Rebuilds the (empty) mesh at once and lets each enabled BaseMeshEffect on the object
        /// modify it, as Unity does at the next canvas update.
        /// </summary>
        public virtual void SetVerticesDirty()
        {
            if (!IsActive()) return;
            var vh = new VertexHelper();
            foreach (var effect in GetComponents<BaseMeshEffect>())
                if (effect.isActiveAndEnabled) effect.ModifyMesh(vh);
        }
    }

    public abstract class MaskableGraphic : Graphic { }
}
