/*
 * Wraps three float input fields as a Vector3 editor: an edit to any axis raises `OnValueChanged`
 * with all three current values, and `SetValue` writes each axis back as text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGVector3Field : UIWidget
    {
        public Action<Vector3> OnValueChanged;
        public Text Title;
        public WGFloatInputField InputX;
        public WGFloatInputField InputY;
        public WGFloatInputField InputZ;

        public float X {
            get { return InputX.Value; }
        }

        public float Y{
            get { return InputY.Value; }
        }

        public float Z{
            get { return InputZ.Value; }
        }


        protected override void Awake()
        {
            InputX.OnValueChanged += onValueChanged;
            InputY.OnValueChanged += onValueChanged;
            InputZ.OnValueChanged += onValueChanged;
        }

        /// <summary>
        /// The edited text is ignored; all three axes are read back through `X`, `Y` and `Z` so
        /// that the event always carries a full vector.
        /// </summary>
        void onValueChanged(string text)
        {
            OnValueChanged?.Invoke(new Vector3(X,Y,Z));
        }

        public void SetValue(Vector3 pos)
        {
            InputX.SetText(pos.x.ToString());
            InputY.SetText(pos.y.ToString());
            InputZ.SetText(pos.z.ToString());
        }

        public void SetTitle(string text)
        {
            Title.text = text;
        }

    }

}
