/*
 * Fills the commission detail panel from a CommissionIntroductionInfo. Text fields are copied
 * directly. Optional parts are shown or hidden by content: the commission icon follows the name,
 * the deadline row follows the deadline text, and the consignor portrait follows whether a sprite
 * is given. Evaluation reward texts are copied by index.
 */
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.UI
{
    public class WGCommissionIntroduction : UIWidget
    {
        [SerializeField] private WGText CommissionType;
        [SerializeField] private WGText CommissionName;
        [SerializeField] private WGText Description;
        [SerializeField] private WGText DeadLine;
        [SerializeField] private GameObject DeadLineObj;
        [SerializeField] private WGImage ConsignorHead;
        [SerializeField] private GameObject ConsignorHeadObj;
        [SerializeField] private WGText ConsignorName;
        [SerializeField] private WGText Schedule;
        [SerializeField] private WGText PickUpConditionDescription;
        [SerializeField] private WGText[] EvaluationReward;
        [SerializeField] private GameObject CommissionIcon;

        public void UpdateWidget(CommissionIntroductionInfo commissionIntroductionInfo)
        {
            CommissionType.Text = commissionIntroductionInfo.CommissionType;
            CommissionName.Text = commissionIntroductionInfo.CommissionName;
            // The icon appears only when the commission name is neither null nor empty.
            if (commissionIntroductionInfo.CommissionName.IsNullOrEmpty()) CommissionIcon.SetActive(false);
            else CommissionIcon.SetActive(true);

            Description.Text = commissionIntroductionInfo.Description;

            // The text is written even when the row is hidden, which clears a deadline left from
            // an earlier commission.
            if (commissionIntroductionInfo.DeadLine.IsNullOrEmpty())
            {
                DeadLine.Text = commissionIntroductionInfo.DeadLine;
                DeadLineObj.SetActive(false);
            }
            else
            {
                DeadLine.Text = commissionIntroductionInfo.DeadLine;
                DeadLineObj.SetActive(true);
            }

            // The consignor name is set either way; only the portrait depends on a sprite. Without
            // one, the hidden image keeps whatever sprite it had before.
            if (commissionIntroductionInfo.ConsignorHead == null)
            {
                ConsignorHeadObj.SetActive(false);
                ConsignorName.Text = commissionIntroductionInfo.ConsignorName;
            }
            else
            {
                ConsignorHead.Sprite = commissionIntroductionInfo.ConsignorHead;
                ConsignorHeadObj.SetActive(true);
                ConsignorName.Text = commissionIntroductionInfo.ConsignorName;
            }

            Schedule.Text = commissionIntroductionInfo.Schedule;
            PickUpConditionDescription.Text = commissionIntroductionInfo.PickUpConditionDescription;
            // The loop runs over the info's rewards, so the EvaluationReward widget array must be
            // at least that long.
            for (int i = 0; i < commissionIntroductionInfo.EvaluationReward.Length; i++)
            {
                EvaluationReward[i].Text = commissionIntroductionInfo.EvaluationReward[i];
            }
        }
    }
    /// <summary>
    /// All defaults are empty, so a fresh info hides the icon, the deadline row and the portrait.
    /// </summary>
    public class CommissionIntroductionInfo
    {
        public string CommissionType = "";
        public string CommissionName = "";
        public string Description = "";
        public string DeadLine = "";
        public Sprite ConsignorHead = null;
        public string ConsignorName = "";
        public string Schedule = "";
        public string PickUpConditionDescription = "";
        /// <summary>
        /// Three empty reward entries by default.
        /// </summary>
        public string[] EvaluationReward = new string[] { "", "", "" };
    }
}
