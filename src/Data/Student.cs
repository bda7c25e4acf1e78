/*
 * Fills a string-to-bool dictionary with eleven fixed keys, in0101 through in0111, where only
 * in0101 starts true and the rest start false.
 */
using Fenratro.Utility;

namespace Fenratro.Data
{
    public class Student : EventBasedDictionary<string, bool>
    {
        public Student()
        {
            Add("in0101", true);
            Add("in0102", false);
            Add("in0103", false);
            Add("in0104", false);
            Add("in0105", false);
            Add("in0106", false);
            Add("in0107", false);
            Add("in0108", false);
            Add("in0109", false);
            Add("in0110", false);
            Add("in0111", false);
        }
    }
}
