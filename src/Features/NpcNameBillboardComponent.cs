/*
 * NPC name billboard that initializes with the given duration and floats two units above its
 * entity.
 */
using UnityEngine;
using Artemis;

namespace Fenratro.Features
{
	public class NpcNameBillboardComponent : BillboardComponent
    {
        public NpcNameBillboardComponent(float duration = 0) : base(0f)
        {
            InitBillboard(duration);
            Correction = Vector3.up * 2;
        }
    }
}
