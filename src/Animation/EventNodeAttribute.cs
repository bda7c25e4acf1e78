using System;

namespace Fenratro.Animation
{
    /// <summary>
    /// Names an animator event node type as the effect editor lists it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class EventNodeAttribute : Attribute
    {
        public string Name { get; private set; }

        public EventNodeAttribute(string name)
        {
            Name = name;
        }
    }
}
