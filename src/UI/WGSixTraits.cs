namespace Fenratro.UI
{
    /// <summary>
    /// The six-traits panel of the information form.
    /// </summary>
    public class WGSixTraits : UIWidget
    {
    }
}
