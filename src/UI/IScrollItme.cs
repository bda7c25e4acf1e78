using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// One reusable entry of an infinite scroll: the scroll places it by RectTransform, gives it
    /// the data index it shows, and the form's controller fills it through UpdateWidget.
    /// </summary>
    public interface IScrollItme
    {
        int Index { get; set; }

        RectTransform RectTransform { get; }

        /// <summary>
        /// A null argument hides the entry; otherwise obj[0] carries the entry's info.
        /// </summary>
        void UpdateWidget(params object[] obj);
    }
}
