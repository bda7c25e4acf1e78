using System;

namespace Fenratro.Resource
{
    /// <summary>
    /// A provider in a chain of responsibility: what it cannot load is asked of its Successor.
    /// </summary>
    public interface IChainedResourceProvider : IResourceProvider
    {
        IChainedResourceProvider Successor { get; set; }

        void Reset(ICoroutineRunner runner, params Type[] dontCatchType);
    }
}
