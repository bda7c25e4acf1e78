/*
 * Dialog billboard that sets its widget prefab path before calling InitBillboard with the given
 * duration, then floats three units above its entity.
 */
using UnityEngine;
using Artemis;

namespace Fenratro.Features
{
    public class DialogBillBoardComponent : BillboardComponent
    {
        public DialogBillBoardComponent(float duration = 0) : base(0f)
        {
            prefabPath = "UI/UIWidget/WGDialog.prefab";
            InitBillboard(duration);
            Correction = Vector3.up * 3;
        }
    }
}
