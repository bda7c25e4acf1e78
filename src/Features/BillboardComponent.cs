using Artemis.Interface;
using Fenratro.UI;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// A UI object that floats above an entity; BillboardSystem keeps it at the entity's position
    /// plus Correction. A positive duration hides it again after that many seconds.
    /// </summary>
    public class BillboardComponent : IComponent
    {
        protected string prefabPath = "UI/UIWidget/WGTextBillboard.prefab";

        private GameObject obj;

        public Vector3 Correction { get; set; }

        /// <summary>
        /// Seconds the billboard stays up once shown; 0 keeps it up.
        /// </summary>
        public float Duration { get; private set; }

        /// <summary>
        /// Made from prefabPath on first use.
        /// </summary>
        public GameObject Object
        {
            get
            {
                if (obj == null)
                {
                    var prefab = Game.Resource.Load<GameObject>(prefabPath);
                    obj = prefab != null ? prefab.Instantiate() : new GameObject(prefabPath);
                }
                return obj;
            }
        }

        public BillboardComponent(float duration)
        {
            InitBillboard(duration);
        }

        protected void InitBillboard(float duration)
        {
            Duration = duration;
        }

        /// <summary>
        /// Shows text on the billboard; with a duration it hides itself after it.
        /// </summary>
        public async void SetText(string text)
        {
            var billboard = Object.GetComponent<WGTextBillboard>();
            if (billboard != null)
                billboard.SetBillBoard(text);
            else
                Object.SetActive(true);
            if (Duration <= 0)
                return;
            await Duration;
            if (obj != null)
                obj.SetActive(false);
        }

        public void Destroy()
        {
            if (obj != null)
                UnityEngine.Object.Destroy(obj);
            obj = null;
        }
    }
}
