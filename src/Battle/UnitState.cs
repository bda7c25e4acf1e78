namespace Fenratro.Battle
{
    /// <summary>
    /// Empty shared lifecycle hooks for unit states; the subclasses below add no behaviour of their
    /// own.
    /// </summary>
    public abstract class UnitState : IUnitState
    {
        public void OnEnable() { }

        public void OnDisable() { }

        public void Update() { }
    }

    /// <summary> 死亡狀態 </summary>
    public class UnitDead : UnitState
    {

    }

    /// <summary> 移動狀態 </summary>
    public class UnitMoving : UnitState
    {

    }

    /// <summary> 結束動作狀態 </summary>
    public class UnitEndAction : UnitState
    {

    }
}
