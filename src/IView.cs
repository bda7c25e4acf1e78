/// <summary>
/// A view bound to a Controller of the same model type and refreshed through UpdateView.
/// </summary>
public interface IView<T>
{
	Controller<T> Controller { get; set; }

	void UpdateView(T model);
}
