using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Scene object of the animation-effect editor that holds the two characters the effects are
    /// tried on.
    /// </summary>
    public class AnimEffectEditorInfo : MonoBehaviour
    {
        public GameObject Attacker;
        public GameObject Defender;
    }
}
