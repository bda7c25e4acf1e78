using Artemis.Interface;
using Fenratro.Utility;
using System;
using UnityEngine;

namespace Fenratro.Features.Wearing
{
    /// <summary>
    /// The worn look of a character model: which exterior and character it shows, and the renderer
    /// of each part.
    /// </summary>
    public class AvatarComponent : IComponent
    {
        private readonly GameObject model;

        private readonly SkinnedMeshRenderer[] renderers = new SkinnedMeshRenderer[Enum.GetValues(typeof(RendererType)).Length];

        public string ExteriorId { get; private set; }

        public string InfoId { get; private set; }

        public AvatarComponent(GameObject model)
        {
            this.model = model;
        }

        /// <summary>
        /// The part's renderer, found on the child of the part's name; a model without one gets an
        /// empty part there.
        /// </summary>
        public SkinnedMeshRenderer this[RendererType type]
        {
            get
            {
                int index = (int)type;
                if (renderers[index] == null)
                {
                    string name = type.ToString();
                    Transform part = model.transform.Find(name);
                    if (part == null)
                    {
                        part = new GameObject(name).transform;
                        part.SetParent(model.transform, false);
                    }
                    renderers[index] = part.gameObject.AddComponentIfNotExist<SkinnedMeshRenderer>();
                }
                return renderers[index];
            }
        }

        /// <summary>
        /// Dresses the model as the given exterior of the given character.
        /// </summary>
        public void Apply(string exteriorId, string infoId)
        {
            ExteriorId = exteriorId;
            InfoId = infoId;
        }
    }
}
