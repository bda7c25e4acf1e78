/*
 * A reward entry with a remark, a show-message flag, a description and a flow graph that carries
 * out the reward. Calling GetValue first passes the flag into the graph, then evaluates it. Any
 * exception is logged along with the reward's Id instead of being rethrown, so the caller
 * continues.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Fenratro.Flow;
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Utility;

namespace Fenratro.Data
{
    public class Reward : Item
    {
        private string remark;

        private string description;

        private BaseFlowGraph rewards;

        /// <summary>
        /// Starts as true, so messages are shown unless the record turns them off.
        /// </summary>
        private bool isShowMessage = true;

        [DisplayName("備註")]
        [FieldOrder(10)]
        public string Remark
        {
            get => remark;
            set
            {
                if (string.Equals(remark, value)) return;
                remark = value;
                OnPropertyChanged(nameof(Remark));
            }
        }

        [DisplayName("是否顯示訊息")]
        [FieldOrder(15)]
        public bool IsShowMessage
        {
            get => isShowMessage;
            set
            {
                if (isShowMessage == value) return;
                isShowMessage = value;
                OnPropertyChanged(nameof(IsShowMessage));
            }
        }

        [DisplayName("描述")]
        [FieldOrder(20)]
        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value)) return;
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// The graph that runs the reward; serialized through BaseFlowGraphConverter.
        /// </summary>
        [DisplayName("獎勵內容")]
        [FieldOrder(30)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        public BaseFlowGraph Rewards
        {
            get => rewards;
            set
            {
                if (rewards == value) return;
                rewards = value;
                OnPropertyChanged(nameof(Rewards));
            }
        }

        public void GetValue()
        {
            try
            {
                // The flag is set as a graph variable named "IsShowMessage" before evaluation so
                // the graph reads the current value. With no graph, both calls are skipped and
                // nothing happens.
                Rewards?.SetVariable(nameof(IsShowMessage), IsShowMessage);
                Rewards?.GetValue();
            }
            catch (Exception e)
            {
                // The Id comes first in the log so the failing reward can be found, followed by
                // the exception itself.
                Logger.LogError($"Reward Id = {Id} 執行錯誤 !!");
                Logger.LogError(e);
            }
        }

        public List<string> GetRewardText()
        {
            return null;
        }
    }
}
