/*
 * Queues short prompt messages and plays them out frame by frame from Update. AddPromptMessage
 * appends to the queue and plays a sound only when the queue was idle. UpdateView then shows
 * either the head message alone on SpecialObj, if it is Special, or up to five leading Normal
 * messages on the LogObjs rows. The head message waits for WaitTime, fades over its own timer and
 * is removed, and the rest then move up. The timers persist across frames and are reset after each
 * removal.
 */
using System.Collections.Generic;
using Fenratro.Events;
using UnityEngine;

namespace Fenratro.UI
{
    public class UIPromptMessage : UIForm
    {
        public List<WGTextBillboard> LogObjs;
        public WGTextBillboard SpecialObj; 
        List<PromptMessage> logs = new List<PromptMessage>();
        /// <summary>
        /// True while the queue is playing; UpdateView sets it false once the queue is empty, so
        /// the next message added plays the sound again.
        /// </summary>
        bool isPlay = false;
        List<string> loglist = new List<string>();
        private const float NormalTime = 1.5f;
        private const float WaitTime = 1f;
        private const float SpecialTime = 2f;
        /// <summary>
        /// NormalTimeCount and SpecialTimeCount count down only after WaitTimeCount reaches zero,
        /// and WaitTimeCount is shared by both kinds of message.
        /// </summary>
        private float NormalTimeCount = NormalTime;
        private float WaitTimeCount = WaitTime;
        private float SpecialTimeCount = SpecialTime;

        public void Awake()
        {
            for (int i = 0; i < LogObjs.Count; i++)
            {
                LogObjs[i].ResetBillboard();
            }
            //提示開放緩存
            SpecialObj.ResetBillboard();
        }

        private class PromptMessage
        {
            public string log;
            public PromptType type = PromptType.Normal;

            public PromptMessage(string log, PromptType type = PromptType.Normal)
            {
                this.log = log;
                this.type = type;
            }
        }


        public enum PromptType
        {
            Normal,
            Special
        }
        public void AddPromptMessage(string log, PromptType type = PromptType.Normal)
        {
            logs.Add(new PromptMessage(log, type));

            if (isPlay)
                return;
            else
            {
                SoundEventArgs args = new SoundEventArgs();
                args.Parent = this.gameObject;
                args.SoundPath = "Audio/Sound/UI/UISE_upgrade01.wav";
                args.Delay = 0;
                args.SoundVolume = 1;
                EventRouter.Send(args);
                isPlay = true;
            }
        }

        private void Update()
        {
            UpdateView();
        }


        void UpdateView()
        {
            if (logs.Count <= 0)
            {
                isPlay = false;
                return;
            }
            loglist.Clear();
            // Example: a queue of Normal, Normal, Special, Normal shows only the first two rows;
            // the Special waits until both are removed and it becomes the head.
            bool normalMessage = true;
            for (int i = 0; i < logs.Count; i++)
            {
                // Special
                // 不只是值得驚訝的內容，這裡純粹是程式上的設定最優先。
                // 這樣的作法比較捨棄外觀炫目感想。
                // 而最優先首個要是Special的話，也的確可以凸顯等級。
                if (logs[i].type == PromptType.Special && i == 0)
                {
                    UpdateSpecial(logs[i].log);
                    normalMessage = false;
                    break;
                }
                // 沒有刻意設定Normal
                // 最多只讓讀取5個Normal類型的訊息，讓體驗更好
                // 一旦遇到Special類型，就停止迴圈
                if (i > 4 || logs[i].type == PromptType.Special)
                {
                    break;
                }                 
                loglist.Add(logs[i].log);
            }
            if (normalMessage)
                UpdateNormal(loglist);
        }

        void UpdateNormal(List<string> loglist)
        {
            // After about 1 s of waiting plus 1.5 s of fading, the head is removed and row 0 is
            // reset; the remaining messages shift up one row on the next frame.
            if (NormalTimeCount <= 0)
            {
                logs.RemoveAt(0);
                LogObjs[0].ResetBillboard();
                NormalTimeCount = NormalTime;
                WaitTimeCount = WaitTime;
                return;
            }
            // Rows past the collected messages are blanked, and messages beyond the number of rows
            // are not shown.
            for (int i = 0; i < LogObjs.Count; i++)
            {
                //超出資料範圍
                if (i >= loglist.Count)
                {
                    LogObjs[i].ResetBillboard();
                    continue;
                }
                LogObjs[i].SetBillBoard(loglist[i]);
            }
            // Only row 0 fades, and the alpha it receives is the remaining NormalTimeCount, which
            // counts down from 1.5.
            if (WaitTimeCount > 0)
            {
                WaitTimeCount -= Time.deltaTime;
            }
            else
            {
                //第一條提示完成等待，進行淡出
                LogObjs[0].SetAlpha(NormalTimeCount);
                NormalTimeCount -= Time.deltaTime;
            }

        }
        void UpdateSpecial(string log)
        {
            // A Special head stays for about 1 s plus 2 s, then it is removed and the shared wait
            // timer restarts.
            if (SpecialTimeCount <= 0)
            {
                logs.RemoveAt(0);
                SpecialObj.ResetBillboard();
                SpecialTimeCount = SpecialTime;
                WaitTimeCount = WaitTime;
                return;
            }
            SpecialObj.SetBillBoard(log);
            if (WaitTimeCount > 0)
            {
                WaitTimeCount -= Time.deltaTime;
            }
            else
            {
                //第一條提示完成等待，進行淡出
                SpecialObj.SetAlpha(SpecialTimeCount / NormalTime);
                SpecialTimeCount -= Time.deltaTime;
            }
        }

        /// <summary>
        /// Inspector context-menu entries that queue sample messages: five Normal ones, a Special
        /// in the middle, and a Special at the head.
        /// </summary>
        [ContextMenu("test")]
        public void test()
        {
            //作測試
            AddPromptMessage("1111111");
            AddPromptMessage("2222222");
            AddPromptMessage("3333333");
            AddPromptMessage("4444444");
            AddPromptMessage("5555555");
        }
        [ContextMenu("test2")]
        public void test2()
        {
            //作測試
            AddPromptMessage("6666666");
            AddPromptMessage("7777777");
            AddPromptMessage("sssssss", PromptType.Special);
            AddPromptMessage("8888888");
            AddPromptMessage("9999999");
        }
        [ContextMenu("test3")]
        public void test3()
        {
            //作測試
            AddPromptMessage("sssssss", PromptType.Special);
            AddPromptMessage("6666666");
            AddPromptMessage("7777777");
            AddPromptMessage("8888888");
            AddPromptMessage("9999999");
        }
    }
}
