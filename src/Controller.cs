/// <summary>
/// Controller of a model of type T for a view of the same model type: setting the model shows it
/// on the view.
/// </summary>
public class Controller<T>
{
    private T model;

    public IView<T> View { get; set; }

    public T Model
    {
        get => model;
        set
        {
            model = value;
            OnModelChanged();
        }
    }

    public Controller(T model, IView<T> view)
    {
        this.model = model;
        View = view;
        if (view != null) view.Controller = this;
    }

    /// <summary>
    /// Shows the new model on the view.
    /// </summary>
    protected virtual void OnModelChanged()
    {
        View?.UpdateView(model);
    }
}
