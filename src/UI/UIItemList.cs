/*
 * A generic grid list that keeps one view of type T for each data item of type U. On each update
 * it reuses the existing views in order, destroys surplus views, and instantiates new ones from
 * itemPrefab under the GridLayoutGroup when the data grows. Subclasses can override how a view is
 * bound or created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    [RequireComponent(typeof(GridLayoutGroup))]
    public class UIItemList<T, U> : MonoBehaviour where T : UIItemView<U>
    {
        [SerializeField] private GridLayoutGroup gridLayout;
        [SerializeField] private GameObject itemPrefab;

        private List<T> itemList = new List<T>();

        private void Awake()
        {
            gridLayout = GetComponent<GridLayoutGroup>();
        }

        protected virtual void OnListUpdate(List<U> list)
        {
            // With 5 views and 3 items, the first 3 views are updated, views 3 and 4 are
            // destroyed, and 2 entries are removed. With 3 views and 5 items, 2 views are created
            // and bound.
            int minCount = Mathf.Min(list.Count, itemList.Count);
            int maxCount = Mathf.Max(list.Count, itemList.Count);

            int i = 0;
            // update item
            for (; i < minCount; i++)
            {
                OnItemUpdate(itemList[i], list[i]);
            }

            // 刪除已經不用的view
            if (itemList.Count > list.Count)
            {
                Debug.Log("Destroy Items " + itemList.Count + " --> " + list.Count);
                for (; i < maxCount; i++)
                {
                    UnityEngine.Object.Destroy(itemList[i].gameObject);
                }
                // Starting at list.Count and removing maxCount - minCount entries drops exactly
                // the tail whose GameObjects were just destroyed.
                itemList.RemoveRange(list.Count, maxCount - minCount);
            }
            else
            {
                for (; i < maxCount; i++)
                {
                    T view = OnItemCreate();
                    OnItemUpdate(view, list[i]);
                    itemList.Add(view);
                }
            }
        }

        protected virtual void OnItemUpdate(T view, U item)
        {
            view.Item = item;
        }

        protected virtual T OnItemCreate()
        {
            // Returns null (default of T) when the prefab or grid is missing, or when
            // instantiation yields nothing.
            if (itemPrefab == null || gridLayout == null)
                return default(T);

            GameObject go = UnityEngine.Object.Instantiate(itemPrefab);
            if (go)
            {
                go.transform.SetParent(gridLayout.transform, false);
                return go.GetComponent<T>();
            }

            return default(T);
        }
    }
}
