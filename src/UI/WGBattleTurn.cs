/*
 * Turn banner that shows the player or enemy marker, plays the turn-switch sound and lets callers
 * await the banner's end. NextTurnAsync returns a task that completes only when CallBack is
 * invoked.
 */
using Fenratro.Events;
using System.Threading.Tasks;
using UnityEngine;

namespace Fenratro.UI
{
    public class WGBattleTurn : UIWidget
    {
        [SerializeField] private GameObject player, enemy;
        private bool isPlayer = false;

        /// <summary>
        /// 結束後回調
        /// </summary>
        private System.Action onMoveEnd;
        private TaskCompletionSource<bool> token;

        public override void Hide()
        {
            // Both markers are turned off on hide so that the next turn shows exactly one.
            player.SetActive(false);
            enemy.SetActive(false);
            base.Hide();
        }

        public Task NextTurnAsync(bool isPlayer)
        {
            // A new source is made on each call, so CallBack completes only the task from the
            // latest call.
            token = new TaskCompletionSource<bool>();
            Show();
            (isPlayer ? player : enemy).SetActive(true);
            SoundEventArgs e = new SoundEventArgs()
            {
                Parent = gameObject,
                SoundPath = "Audio/Sound/Battle/BTSE_Turnswitch.wav",
                Delay = 0,
                Is3D = false,
                SoundVolume = 1f,
            };
            EventRouter.Send(e);
            return token.Task;
        }

        /// <summary>
        /// 播放結束後呼叫
        /// </summary>
        public void CallBack()
        {
            onMoveEnd?.Invoke();
            // Nulling the source makes a repeated CallBack harmless, since SetResult on a finished
            // source would throw.
            if (token != null)
            {
                token.SetResult(true);
                token = null;
            }
        }
    }
}
