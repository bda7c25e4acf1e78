/*
 * Keeps the ordered list of party member ids, at most four and without duplicates. ClearParty
 * never removes index 0.
 */
using Fenratro.Utility;
using System.Runtime.CompilerServices;

namespace Fenratro.Data
{
    public class Party : EventBasedList<string>
    {
        private const int MaxCount = 4;
        public Party()
        {

        }

        public void AddParty(string id, bool isNeed)
        {
            if (Contains(id))
                return;
            if (Count >= MaxCount)
                return;

            if (isNeed)
            {
                // A needed member is placed at index 1, and the previous index-1 member moves to
                // the end: [A, B, C] plus D gives [A, D, C, B]. With fewer than two members, the
                // id is simply appended.
                if (Count > 1)
                {
                    string temp = this[1];
                    this[1] = id;
                    Add(temp);
                }
                // 第一個格子裡沒有東西
                else
                {
                    Add(id);
                }
            }
            else
            {
                Add(id);
            }
        }

        public void RemoveParty(string id)
        {
            Remove(id);
        }

        public void ClearParty()
        {
            // 主角 不能被移除
            for (int i = Count - 1; i > 0; i--)
            {
                // Walking backwards keeps the unvisited indices stable as items are removed, and
                // the loop stops before index 0.
                if (this[i] != null)
                {
                    RemoveParty(this[i]);
                }
            }
        }

        public bool CheckParty(string id)
        {
            bool value = false;
            for (int i = 0; i < Count; i++)
            {
                if (id.Equals(this[i]))
                {
                    value = true;
                    break;
                }
            }
            return value;
        }

        public string GetPartyByIndex(int index)
        {
            // An out-of-range index returns an empty string instead of throwing.
            if (index < 0 || index >= Count)
                return string.Empty;

            var value = this[index];
            return value;
        }
    }
}
