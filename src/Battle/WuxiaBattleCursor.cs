/*
 * Unity component for a battle cursor, holding an inspector-assigned prefab and an Arrow object,
 * with Show, Hide and SetPosition entry points.
 */
using DG.Tweening;
using UnityEngine;
using DG;

namespace Fenratro.Battle
{
    public class WuxiaBattleCursor : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefab;

        private GameObject Arrow;

        public void Start()
        {
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void SetPosition(Vector3 point)
        {
        }
    }
}
