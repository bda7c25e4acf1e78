/*
 * Animates the mouse cursor by cycling through a texture array. StartItem resets the frame state,
 * shows the first texture and activates the object. Update then swaps to the next texture whenever
 * one frame's share of duration has passed, and StopItem halts the cycle and deactivates the
 * object.
 */
using UnityEngine;

namespace Fenratro
{
    public class CursorItem : MonoBehaviour
    {
        public float duration = 0.1f;

        /// <summary>
        /// texture using names for animation
        /// </summary>
        public Texture2D[] images;

        private bool running = false;

        private float gap = 0.0f;
        private int curIdx = 0;
        private float timeCount = 0.0f;

        [ContextMenu("StartItem")]
        public void StartItem()
        {
            if (duration > 0.0f)
            {
                // Each texture gets an equal share of the whole cycle, so 0.1 s over 4 images
                // gives 0.025 s per image.
                gap = duration / images.Length;

                curIdx = 0;
                timeCount = 0.0f;

                running = true;
            }
            // set default
            Cursor.SetCursor(images[curIdx], Vector2.zero, CursorMode.Auto);
            gameObject.SetActive(true);
        }

        public void StopItem()
        {
            running = false;
            gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            if (!running)
                return;

            timeCount += Time.deltaTime;
            if (timeCount >= gap)
            {
                curIdx += 1;
                // Subtracting gap instead of zeroing keeps the leftover time, so frame changes
                // don't drift late over many cycles.
                timeCount -= gap;

                if (curIdx >= images.Length)
                {
                    curIdx = 0;
                }

                Cursor.SetCursor(images[curIdx], Vector2.zero, CursorMode.Auto);
            }

        }
    }
}
