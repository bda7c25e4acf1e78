namespace Fenratro.UI
{
    using System.Collections.Generic;

    /// <summary>
    /// What an inventory window lists and for whom: the props to choose from and the character
    /// that uses the chosen one.
    /// </summary>
    public class InventoryWindowInfo
    {
        public List<PropsInfo> Sort = new List<PropsInfo>();

        public CharacterMapping Mapping;
    }
}
