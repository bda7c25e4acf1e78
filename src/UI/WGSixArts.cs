namespace Fenratro.UI
{
    /// <summary>
    /// The six-arts panel of the information form.
    /// </summary>
    public class WGSixArts : UIWidget
    {
    }
}
