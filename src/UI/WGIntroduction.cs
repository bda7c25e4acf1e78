namespace Fenratro.UI
{
    /// <summary>
    /// The introduction panel of the information form.
    /// </summary>
    public class WGIntroduction : UIWidget
    {
    }
}
