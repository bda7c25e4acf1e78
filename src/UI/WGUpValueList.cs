/*
 * Shows only the change bars whose GameObject name has an entry in the given NurturanceUIInfo.
 * Both setters first hide every bar, then activate the matching ones. SetValues sets each bar's
 * value and maximum. SetRunValues activates each bar before calling SetUpValue with value,
 * afteraddvalue and true.
 */
namespace Fenratro.UI
{
    public class WGUpValueList : UIWidget
    {
        public WGValueRunBar[] Values;

        private void ReSetAll()
        {
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i].gameObject.SetActive(false);
            }
        }

        public void SetValues(NurturanceUIInfo info)
        {
            ReSetAll();
            for (int i = 0; i < Values.Length; i++)
            {
                var value = info.GetValueInfo(Values[i].gameObject.name);
                if (value == null) continue;
                Values[i].InitValue(value.value, value.max);
                Values[i].gameObject.SetActive(true);
            }
        }

        public void SetRunValues(NurturanceUIInfo info)
        {
            ReSetAll();
            for (int i = 0; i < Values.Length; i++)
            {
                var value = info.GetValueInfo(Values[i].gameObject.name);
                if (value == null) continue;
                Values[i].gameObject.SetActive(true);
                Values[i].SetUpValue(value.value, value.afteraddvalue, true);
            }
        }
    }
}
