using UnityEngine;

namespace Fenratro.Controller
{
    /// <summary>
    /// A receiver on InputManager's stack; only the top one gets the keys and axes.
    /// </summary>
    public interface IControllable
    {
        void OnKeyDown(Key key);
        void OnKeyUp(Key key);
        void OnKeyHeld(Key key);
        void OnRightAxisMove(Vector2 axis);
        void OnLeftAxisMove(Vector2 axis);
        void OnDPadAxisMove(Vector2 axis);
        void OnThirdAxisMove(float axis);
    }
}
