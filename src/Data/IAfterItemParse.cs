using Fenratro.Resource;

namespace Fenratro.Data
{
    /// <summary>
    /// A row that finishes itself (icons, references) once every table has been read.
    /// </summary>
    public interface IAfterItemParse
    {
        void OnAfterItemParse(IResourceProvider res, IDataProvider data);
    }
}
