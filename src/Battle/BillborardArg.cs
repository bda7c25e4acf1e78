/*
 * Position, number and message type for one floating battle number.
 */
using UnityEngine;

namespace Fenratro.Battle
{
    public class BillborardArg
    {
        public Vector3 Pos { get; set; }

        public int Numb { get; set; }

        public MessageType MessageType { get; set; }
    }
}
