/*
 * Stores items in a quadtree over the XZ plane, locating each one through the position function
 * given at construction. Add walks down from the root to the leaf that covers an item and creates
 * four quadrant children when needed. Remove walks the same path and folds a node back into a leaf
 * once it holds one item or none. Queries gather whole leaf lists from every node that passes a
 * point, box, sphere or plane test, so callers get candidates rather than exact hits. SimpleTable
 * is a dictionary keyed by a pair of values, with a default for pairs that are missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenratro.Utility
{
/// <summary>
/// Positions are flattened to the XZ plane by zeroing y, so Boundary must span y = 0. A leaf holds
/// one item, or several sharing one flattened position; adding one elsewhere splits it into four.
/// </summary>
public class QuadTree<T> : ICollection<T>, IEnumerable<T>
{
    /// <summary>
    /// Either all four are null (a leaf) or all four are set, which is why the code tests only
    /// Child[0] to tell leaves from inner nodes.
    /// </summary>
    public QuadTree<T>[] Child { get; private set; }
    public Bounds Boundary { get; private set; }
    public QuadTree<T> Parent { get; private set; }
    public QuadTree<T> this[Quadrant index] => Child[(int)index];

    private List<T> list = new List<T>();
    private readonly Func<T, Vector3> positionEvaluator;

    public QuadTree(Bounds bound, Func<T,Vector3> getPositionFunction)
    {
        Child = new QuadTree<T>[4];
        this.positionEvaluator = getPositionFunction;
        Boundary = bound;
    }
    
    public bool Add(T item)
    {
        Vector3 pos = positionEvaluator.Invoke(item);
        pos.y = 0;

        if (!Boundary.Contains(pos))
            return false;

        if (Child[0] == null)
        {
            // Unity's Vector3 == allows a tiny tolerance, so items at nearly the same flattened
            // spot share a leaf instead of splitting without end.
            if (list.Count < 1 || Vector3.Scale(positionEvaluator.Invoke(list[0]), new Vector3(1f, 0f, 1f)) == pos)
            {
                list.Add(item);
                return true;
            }

            // Worked example: a Boundary centered at (0,0,0) with size (8,2,8) gives children of
            // size (4,2,4), centered at (-2,0,-2) for Child[2], (2,0,-2) for Child[3], (2,0,2) for
            // Child[0] and (-2,0,2) for Child[1]; the height is kept.
            Vector3 size = Boundary.size;
            size.x *= 0.5f;
            size.z *= 0.5f;

            Vector3 pos2 = Boundary.center;
            pos2.x -= Boundary.size.x * 0.25f;
            pos2.z -= Boundary.size.z * 0.25f;
            Bounds quadSize = new Bounds(pos2, size);
            Child[2] = new QuadTree<T>(quadSize, positionEvaluator) { Parent = this };

            pos2.x += size.x;
            quadSize.center = pos2;
            Child[3] = new QuadTree<T>(quadSize, positionEvaluator) { Parent = this };

            pos2.z += size.z;
            quadSize.center = pos2;
            Child[0] = new QuadTree<T>(quadSize, positionEvaluator) { Parent = this }; // NE

            pos2.x -= size.x;
            quadSize.center = pos2;
            Child[1] = new QuadTree<T>(quadSize, positionEvaluator) { Parent = this };



            // Each old item goes to the first child, in order 0 to 3, whose box contains it, so
            // where child boxes touch, the lowest-numbered one wins.
            for (int i = 0; i < list.Count; i++)
            {
                for(int j = 0; j < Child.Length; j++)
                {
                    if (Child[j].Add(list[i]))
                        break;
                }
            }
            list.Clear();
        }

        // Reached both right after a split and for an inner node; the item may cause another split
        // further down.
        for (int i = 0; i < Child.Length; i++)
        {
            if (Child[i].Add(item))
                return true;
        }

        return false;
    }

    void Update()
    {
        // Copies into a list first because GetEnumerator is lazy, and Clear would otherwise cut
        // the walk short.
        var array = new List<T>(this);
        Clear();
        for (int i = 0; i < array.Count; i++)
            Add(array[i]);
    }

    void Update(T item)
    {
        // Remove finds the item through its current position, so this re-files an item only while
        // that position still lies in the node holding it.
        if (Remove(item))
            Add(item);
    }

    public QuadTree<T> QueryTree(T item)
    {
        Vector3 pos = positionEvaluator.Invoke(item);
        pos.y = 0;
        return QueryTree(pos);
    }

    /// <summary>
    /// Returns the leaf containing pos, or null when pos is outside. On a shared edge the first
    /// child that answers wins, unlike Query, which visits every matching leaf.
    /// </summary>
    public QuadTree<T> QueryTree(Vector3 pos)
    {
        pos.y = 0;
        if (!Boundary.Contains(pos))
            return null;

        if (Child[0] != null)
        {
            for (int i = 0; i < Child.Length; i++)
            {
                QuadTree<T> result = Child[i].QueryTree(pos);
                if (result != null)
                    return result;
            }
        }
        else
        {
            return this;
        }

        return null;
    }

    public void Query(Vector3 pos, ref HashSet<T> hashset)
    {
        pos.y = 0;
        if (!Boundary.Contains(pos))
            return;

        // Adds every item of each leaf whose box holds pos, whatever their distance from pos.
        if (Child[0] == null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                hashset.Add(list[i]);
            }
        }
        else
        {
            for (int i = 0; i < Child.Length; i++)
            {
                Child[i].Query(pos, ref hashset);
            }
        }
    }

    public void Query(Bounds bound, ref HashSet<T> hashset)
    {
        // This box test is three-dimensional, unlike the flattened points, so bound must overlap
        // the Boundary's height to find anything.
        if (!Boundary.Intersects(bound))
            return;

        if (Child[0] == null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                hashset.Add(list[i]);
            }
        }
        else
        {
            for (int i = 0; i < Child.Length; i++)
            {
                Child[i].Query(bound, ref hashset);
            }
        }
    }

    public void Query(BoundingSphere sphere, ref HashSet<T> hashset)
    {
        // Finds the closest point on this node's box to the sphere center and compares squared
        // lengths, which avoids a square root. Example: for a box spanning x 0 to 4 and a sphere
        // at x 6 with radius 1, the distance is 2, so the node is skipped.
        Vector3 cp = Boundary.ClosestPoint(sphere.position);
        if ((cp - sphere.position).sqrMagnitude > sphere.radius * sphere.radius)
            return;

        if (Child[0] == null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                hashset.Add(list[i]);
            }
        }
        else
        {
            for (int i = 0; i < Child.Length; i++)
            {
                Child[i].Query(sphere, ref hashset);
            }
        }
    }

    public void Query(Plane[] plane, ref HashSet<T> hashset)
    {
        // True when the box lies inside or crosses all planes, so partly visible nodes are
        // searched too.
        bool query = GeometryUtility.TestPlanesAABB(plane, Boundary);
        if (!query)
            return;

        if (Child[0] == null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                hashset.Add(list[i]);
            }
        }
        else
        {
            for (int i = 0; i < Child.Length; i++)
            {
                Child[i].Query(plane, ref hashset);
            }
        }
    }

    public void Query(Camera camera, ref HashSet<T> hashset)
    {
        Plane[] plane = GeometryUtility.CalculateFrustumPlanes(camera);
        Query(plane, ref hashset);
    }

    public int Count
    {
        get
        {
            // Recounts the whole subtree on each call, so the cost grows with the number of nodes.
            if (Child[0] != null)
                return Child[0].Count + Child[1].Count + Child[2].Count + Child[3].Count;
            else
                return list.Count;
        }
    }

    public bool IsReadOnly => false;

    void ICollection<T>.Add(T item) => Add(item);

    public bool Remove(T item)
    {
        if (!Contains(item))
            return false;

        if (Child[0] != null)
        {
            bool removed = Child[0].Remove(item);
            if (!removed) removed = Child[1].Remove(item);
            if (!removed) removed = Child[2].Remove(item);
            if (!removed) removed = Child[3].Remove(item);

            if (removed)
            {
                // Every inner node holds at least two items, and children fold before their parent
                // checks. So at one item or none all children are leaves, and the survivor, if
                // any, is lifted into this list.
                if (Count <= 1)
                {
                    if (Child[0].Count > 0)
                        list.AddRange(Child[0].list);
                    else if (Child[1].Count > 0)
                        list.AddRange(Child[1].list);
                    else if (Child[2].Count > 0)
                        list.AddRange(Child[2].list);
                    else if(Child[3].Count > 0)
                        list.AddRange(Child[3].list);

                    Child[0] = Child[1] = Child[2] = Child[3] = null;
                }
            }
            return removed;
        }
        else
        {
            return list.Remove(item);
        }
    }

    public void Clear()
    {
        if (Child[0] != null)
        {
            Child[0].Clear();
            Child[1].Clear();
            Child[2].Clear();
            Child[3].Clear();
            Child[0] = Child[1] = Child[2] = Child[3] = null;
        }
        else
        {
            list.Clear();
        }
    }

    /// <summary>
    /// Only nodes whose Boundary holds the item's flattened position are searched.
    /// </summary>
    public bool Contains(T item)
    {
        Vector3 pos = positionEvaluator.Invoke(item);
        pos.y = 0;
        if (!Boundary.Contains(pos))
            return false;
        if (Child[0] != null)
            return Child[0].Contains(item) || Child[1].Contains(item) || Child[2].Contains(item) || Child[3].Contains(item);
        return list.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        foreach (T item in this)
            array[arrayIndex++] = item;
    }

    public IEnumerator<T> GetEnumerator()
    {
        // Uses an explicit stack instead of recursion; Child[3] is pushed last, so its subtree is
        // yielded first.
        var stack = new Stack<QuadTree<T>>();
        stack.Push(this);

        while (stack.Count > 0)
        {
            var tree = stack.Pop();
            if (tree.Child[0] != null)
            {
                stack.Push(tree.Child[0]);
                stack.Push(tree.Child[1]);
                stack.Push(tree.Child[2]);
                stack.Push(tree.Child[3]);
            }
            else
            {
                for (int i = 0; i < tree.list.Count; i++)
                    yield return tree.list[i];
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void DrawDebug()
    {
        // Gizmos draw only from Unity's gizmo callbacks, so call this from OnDrawGizmos.
        Gizmos.DrawWireCube(Boundary.center, Boundary.size);
        foreach(QuadTree<T> q in Child)
        {
            if (q == null)
                continue;
            q.DrawDebug();
        }
    }
}

public class SimpleTable<T, U, V>
{
    private Dictionary<KeyValuePair<T,U>, V> content = new Dictionary<KeyValuePair<T, U>, V>();
    public V DefaultValue { get; set; }

    /// <summary>
    /// Missing pairs read as DefaultValue, and assigning null removes the pair, so a later read
    /// also gets DefaultValue. For a value-type V the null case never applies.
    /// </summary>
    public V this[T x, U y]
    {
        get {
            KeyValuePair<T, U> key = new KeyValuePair<T, U>(x, y);
            if (content.ContainsKey(key))
                return content[key];
            else
                return DefaultValue;
        }
        set {
            KeyValuePair<T, U> key = new KeyValuePair<T, U>(x, y);
            if(value == null)
            {
                if(content.ContainsKey(key))
                {
                    content.Remove(key);
                }
            }
            else
            {
                if (!content.ContainsKey(key))
                {
                    content.Add(key, value);
                }
                else
                {
                    content[key] = value;
                }
            }
        }
    }

    /// <summary>
    /// Overwrites an existing pair instead of throwing like Dictionary.Add.
    /// </summary>
    public void Add(T x, U y, V item)
    {
        this[x, y] = item;
    }
}
}
