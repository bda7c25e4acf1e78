using UnityEngine;

namespace Fenratro.Battle
{
    /// <summary>
    /// A part of the battle that the manager owns and sets up once the battle area is known.
    /// </summary>
    public class WuxiaBattleBase : MonoBehaviour
    {
        protected WuxiaBattleManager manager;

        public WuxiaBattleManager Manager => manager;

        public virtual void Initialized(WuxiaBattleManager manager)
        {
            this.manager = manager;
        }
    }
}
