using System.ComponentModel;

namespace Fenratro.UI
{
    /// <summary>
    /// A controller that also reports each change of its model as a change of the property
    /// "Model".
    /// </summary>
    public class NotifyPropertyChangedController<T> : Controller<T>, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public NotifyPropertyChangedController(T model, IView<T> view) : base(model, view)
        {
        }

        protected override void OnModelChanged()
        {
            base.OnModelChanged();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Model)));
        }
    }
}
