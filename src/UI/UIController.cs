/*
 * Abstract controller base that keeps its view, which can be replaced later through the virtual
 * View property.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public abstract class UIController : IController
    {
        public virtual IView View { get; set; }

        public UIController(IView view)
        {
            View = view;
        }
    }
}
