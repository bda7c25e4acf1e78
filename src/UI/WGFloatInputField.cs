namespace Fenratro.UI
{
    /// <summary>
    /// A text field holding a number, read in the current culture as float.ToString writes it;
    /// text that is not a number reads as 0.
    /// </summary>
    public class WGFloatInputField : WGInputField
    {
        public float Value => float.TryParse(input.text, out float value) ? value : 0f;
    }
}
