using System.Collections.Generic;

namespace Fenratro.Tree
{
    /// <summary>
    /// A node of a tree of values, each node known by its door plate (its key).
    /// </summary>
    public class Tree<T>
    {
        public Tree<T> Parent { get; private set; }

        public List<Tree<T>> Children { get; } = new List<Tree<T>>();

        public string DoorPlate { get; }

        public T Value { get; set; }

        /// <summary>
        /// 0 for a root, one more for each level below it.
        /// </summary>
        public int Depth => Parent == null ? 0 : Parent.Depth + 1;

        /// <summary>
        /// Hangs the node under parent (none for a root) and takes the given children.
        /// </summary>
        public Tree(Tree<T> parent, IEnumerable<Tree<T>> children, string doorPlate, T value)
        {
            DoorPlate = doorPlate;
            Value = value;
            parent?.Add(this);
            if (children != null)
                foreach (var child in children) Add(child);
        }

        public void Add(Tree<T> child)
        {
            child.Parent?.Children.Remove(child);
            child.Parent = this;
            Children.Add(child);
        }
    }
}
