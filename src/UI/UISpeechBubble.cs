/*
 * Keeps a speech bubble over a character's head in UI space. SetSpeechBubble stores the target,
 * height and visibility. When the target has a child SkinnedMeshRenderer named "head", the height
 * and a horizontal offset are taken from that mesh's bounds instead of the given height. Update
 * then converts the world point to a UI position every frame while there is a target and the
 * bubble is shown. A null target places the bubble at the origin.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class UISpeechBubble : UIForm
    {
        /// <summary>
        /// 對話文字
        /// </summary>
        public UIDynamic UIDynamic;

        private float height = 0;
        private Transform target;
        private Vector3 center = Vector3.zero;
        private Bounds bounds;
        private bool is_show = false;
        private Vector3 speech_position = Vector3.zero;

        public void SetSpeechBubble(Transform _target,float _height, bool _isShow)
        {
            target = _target;
            height = _height;
            is_show = _isShow;

            if (target == null)
            {
                SetSpeechBubble(Vector3.zero);
            }
            else
            {

                SkinnedMeshRenderer[] renderers = _target.GetComponentsInChildren<SkinnedMeshRenderer>();
                if (renderers != null)
                {
                    for(int i = 0; i < renderers.Length; i++)
                    {
                        // When several renderers are named "head", the last one wins. Example:
                        // bounds max y 1.8 with the target at y 0 gives a height of 1.85.
                        if (renderers[i].name == "head")
                        {
                            bounds = renderers[i].bounds;
                            height = bounds.max.y - target.position.y + 0.05f;
                            center = bounds.center - target.position;
                            // The vertical part of the offset is dropped; height alone sets how
                            // high the bubble sits.
                            center.y = 0f;
                        }
                    }
                }

                speech_position = UIManager.WorldToUIPosition(target.position + center + Vector3.up * height);
                // Only this first placement fires the "Normal" trigger; per-frame moves from
                // Update pass false.
                SetSpeechBubble(speech_position, true);
            }
        }

        private void SetSpeechBubble(Vector3 _pos , bool _is_first = false)
        {
            transform.position = _pos;
            // Each placement reapplies is_show, so a hidden bubble stays inactive while its
            // position is still set.
            gameObject.SetActive(is_show);
            if (_is_first) {
                UIDynamic.SetTrigger("Normal");
            }
        }

        private void Update()
        {
            if (target != null && is_show)
                {
                speech_position = UIManager.WorldToUIPosition(target.position + center + Vector3.up * height);
                SetSpeechBubble(speech_position);
            }
        }
    }
}
