using System.Collections.Generic;

namespace Fenratro.Data
{
    /// <summary>
    /// The game's tables, read once and keyed by row Id.
    /// </summary>
    public interface IDataProvider
    {
        /// <summary>
        /// The row of table T with this id, or null when the table or the id is unknown.
        /// </summary>
        T Get<T>(string id) where T : Item;

        /// <summary>
        /// Every row of table T by id; empty when the table has no file.
        /// </summary>
        Dictionary<string, T> Get<T>() where T : Item;
    }
}
