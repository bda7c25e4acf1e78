using Fenratro.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Floating battle messages: each damage, heal or special outcome is shown over the battle,
    /// the latest in message.
    /// </summary>
    public class WGBattleBillBorard : UIWidget
    {
        [SerializeField]
        private Text message = null;

        public void SendEvent(BillborardArg arg)
        {
            if (arg == null) return;
            string text = Format(arg);
            if (message != null) message.text = text;
            Debug.Log("Billboard : " + text);
        }

        /// <summary>
        /// "-35" for a hit, "+20" for a heal, the outcome's name for the others.
        /// </summary>
        public static string Format(BillborardArg arg)
        {
            switch (arg.MessageType)
            {
                case MessageType.Normal:
                    return $"-{arg.Numb}";
                case MessageType.Critical:
                    return $"-{arg.Numb}!";
                case MessageType.Heal:
                    return $"+{arg.Numb}";
                default:
                    return arg.MessageType.ToString();
            }
        }
    }
}
