using System;

namespace FileHelpers
{
    /// <summary>Indicates that this FileHelperEngine (or AsyncEngine) can uses the reading-by-chunk(s) with Parallel.ForEach in net452</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false),]
    sealed class ParallelReadAttribute : Attribute
    {
        /// <summary>Defines the attribute</summary>
        public ParallelReadAttribute()
        {

        }
    }
}
