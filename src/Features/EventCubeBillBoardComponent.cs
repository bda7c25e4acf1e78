/*
 * Event cube billboard that initializes with the given duration and sits two units above its
 * entity.
 */
using UnityEngine;
using Artemis;

namespace Fenratro.Features
{
    public class EventCubeBillBoardComponent : BillboardComponent
    {
        public EventCubeBillBoardComponent(float duration = 0) : base(0f)
        {
            InitBillboard(duration);
            Correction = Vector3.up * 2;
        }
    }
}
