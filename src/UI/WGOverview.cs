/*
 * Widget that shows a 3D model preview made from a prefab on first use. It keeps the model's
 * visibility in step with the widget's own enabled state.
 */
using Fenratro.Components;
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.UI
{
    public class WGOverview : UIWidget
    {
        [SerializeField] GameObject prefab;
        private Show3DModel show3DModel;

        /// <summary>
        /// Because the model is instantiated on first read, any access, including the one in
        /// OnEnable, builds it.
        /// </summary>
        public Show3DModel Show3DModel
        {
            get
            {
                if (show3DModel == null)
                {
                    GameObject go = prefab.Instantiate();
                    show3DModel = go.GetComponent<Show3DModel>();

                }
                return show3DModel;
            }
        }

        /// <summary>
        /// Left empty, so the base Awake does not run for this widget.
        /// </summary>
        protected override void Awake()
        {
        }

        protected override void OnEnable()
        {
            if (Show3DModel != null)
                Show3DModel.gameObject.SetActive(true);
        }

        protected override void OnDisable()
        {
            if (Show3DModel != null)
                Show3DModel.gameObject.SetActive(false);
        }

        public void UpdateWidget(string id)
        {
            Show();
            // Shows the widget first, then points the model's camera target at id.
            Show3DModel.SetCameraTarget(id);
        }
    }
}
