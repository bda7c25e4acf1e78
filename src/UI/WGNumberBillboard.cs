/*
 * Displays a non-negative integer as a row of digit images, loading each digit's sprite from a
 * path built from the NumberType name and the digit. Image objects are cloned from numberRender
 * when needed and kept in numbers for reuse by later calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Fenratro.UI
{
    public class WGNumberBillboard : UIWidget
    {
        List<Image> numbers = new List<Image>();

        /// <summary>
        /// The digit is padded to two places, so 7 gives _07.
        /// </summary>
        const string battleNumberPath = "Image/UI/UIUtility/Number/UI_battlenumbers_{0}_{1:00}.png";

        public GameObject numberRender;

        public void SetBillBoard(NumberType type, int number)
        {
            // A negative number only logs an error and leaves the current display unchanged.
            if (number < 0)
            {
                Debug.LogError("Can not submit negative numbers! yet!");
            }
            else
            {
                // Hides every pooled digit so leftovers from a longer previous number do not stay
                // visible.
                for (int i = 0; i < numbers.Count; i++) numbers[i].gameObject.SetActive(false);

                int length = number.ToString().Length;
                string str = number.ToString();
                int[] arr = new int[length];

                for (int i = 0; i < length; i++)
                {
                    // Subtracting '0' turns each character into its digit, so 305 gives 3, 0, 5.
                    arr[i] = str[i] - '0';
                }

                for (int i = 0; i < length; i++)
                {
                    // Adds one image per pass while the pool is short; with 1 pooled and 3 digits,
                    // two are created.
                    if (length > numbers.Count)
                    {
                        GameObject obj = GameObject.Instantiate(numberRender, transform.position, Quaternion.identity);
                        obj.transform.SetParent(transform, false);
                        obj.transform.localPosition = Vector3.zero;
                        numbers.Add(obj.GetComponent<Image>());
                    }
                }

                for (int i = 0; i < length; i++)
                {
                    string path = string.Format(battleNumberPath, type.ToString(), arr[i]);

                    Sprite sprite = Game.Resource.Load<Sprite>(path);

                    numbers[i].sprite = sprite;

                    numbers[i].gameObject.SetActive(true);
                }


                gameObject.SetActive(true);
            }
        }

        public void ResetBillboard()
        {
            gameObject.SetActive(false);
        }
    }
}
