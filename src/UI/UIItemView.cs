/*
 * Generic widget view whose Item setter calls OnItemLayout with the new value before storing it,
 * so overrides can still read the old Item.
 */
using UnityEngine;

namespace Fenratro.UI {
    public class UIItemView<T> : UIWidget
    {
        private T item;
        public virtual T Item
        {
            get
            {
                return item;
            }
            set
            {
                OnItemLayout(value);
                item = value;
            }
        }

        protected virtual void OnItemLayout(T item)
        {

        }
    }
}
