/*
 * Form holding references, set in the Unity inspector, to the six arts, six traits, introduction
 * and favorability widgets; it has no logic.
 */
namespace Fenratro.UI
{
    public class UIInformation : UIForm
    {
        [UnityEngine.SerializeField]
        private WGSixArts sixArts = null;
        [UnityEngine.SerializeField]
        private WGSixTraits sixTraits = null;
        [UnityEngine.SerializeField]
        private WGIntroduction introduction = null;
        [UnityEngine.SerializeField]
        private WGFavorability favorability = null;
    }
}
