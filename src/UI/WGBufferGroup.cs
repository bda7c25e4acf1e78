/*
 * Shows a unit's buffs in a fixed pool of icon slots. SetBuffer first closes every slot. It then
 * fills the slots in order with the buffs whose table entry has an icon name, skipping the rest.
 * Once the slots run out, the remaining buffs are dropped.
 */
using Fenratro.Battle;
using Fenratro.Resource;
using Fenratro.Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGBufferGroup : UIWidget
    {
        [SerializeField]
        private List<WGBufferIcon> bufferItems = new List<WGBufferIcon>();

        public void SetBuffer(List<BufferInfo> _buffers)
        {
            reste_all_buffer_icon();
            int count = 0;
            for (int i = 0; i < _buffers.Count; i++)
            {
                if (_buffers[i].Table.IconName.IsNullOrEmpty())
                {
                    continue;
                }
                else
                {
                    // Example: with four slots and six buffs that have icons, only the first four
                    // appear.
                    if (count >= bufferItems.Count) return;
                    bufferItems[count].SetBufferId(_buffers[i].BufferId);
                    bufferItems[count].SetBufferOverlay(_buffers[i].Overlay);
                    // The sprite path comes from the GameConfig.IconPath template filled with the
                    // buff table's icon name.
                    Sprite buff_icon = Resource.Load<Sprite>(string.Format(GameConfig.IconPath, _buffers[i].Table.IconName));
                    bufferItems[count].SetIcon(buff_icon);
                    count++;
                }
            }
        }
        public WGBufferIcon GetBufferIcon(int idx)
        {
            // An index at or past the slot count falls back to the first slot instead of throwing.
            if (idx >= bufferItems.Count) return bufferItems[0];
            return bufferItems[idx];
        }

        private void reste_all_buffer_icon()
        {
            for (int i = 0; i < bufferItems.Count; i++)
            {
                bufferItems[i].Close();
            }
        }
    }
}
