namespace Fenratro.Data
{
    /// <summary>
    /// What using an interactable does; its number picks the action text of the target hint
    /// (StringTable "{type}"), and None shows no hint.
    /// </summary>
    public enum ClickType
    {
        [DisplayName("無")]
        None = 0,
        [DisplayName("對話")]
        Talk = 1,
        [DisplayName("調查")]
        Investigate = 2,
        [DisplayName("進入")]
        Enter = 3,
        [DisplayName("拾取")]
        Pick = 4,
    }
}
