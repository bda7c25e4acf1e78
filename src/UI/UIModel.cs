/*
 * Base model that links property-change notifications to registered views. OnPropertyChanged
 * raises PropertyChanged, and the constructor wires that event to the overridable
 * ModelPropertyChanged hook. Refresh instead calls every registered view's UpdateView with this
 * model and a name. Views join and leave through RegisteredView and UnRegisteredView.
 */
using System;
using System.ComponentModel;

namespace Fenratro.UI
{
    public abstract class UIModel : IModel, INotifyPropertyChanged
    {
        public UIModel()
        {
            PropertyChanged += new PropertyChangedEventHandler(ModelPropertyChanged);    
        }

        /// <summary>
        /// Property 如果有賦值改變會跑這個
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 畫面更新事件
        /// </summary>
        protected event Action<object, string> UpdateView;

        public void RegisteredView(IView view)
        {
            // Registering the same view twice makes Refresh call it twice.
            UpdateView += view.UpdateView;
        }

        public void UnRegisteredView(IView view)
        {
            UpdateView -= view.UpdateView;
        }

        public virtual void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        public virtual void Refresh(string name)
        {
                UpdateView?.Invoke(this, name);

        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }
    }
}
