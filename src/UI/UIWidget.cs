/*
 * Base class for UI widgets. It gives short access to the game's resource, UI, event and data
 * services, shows and hides by toggling its GameObject, and offers an empty Init hook that
 * subclasses override to receive a controller.
 */
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public abstract class UIWidget : UIBehaviour
    {
        internal Fenratro.Resource.IResourceProvider Resource => Game.Resource;

        internal UIManager UI => Game.UI;

        internal Fenratro.Events.EventRouter EventRouter => Game.Event;

        internal Fenratro.Data.IDataProvider Data => Game.Data;

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Init(UIController controller)
        {
        }
    }
}
