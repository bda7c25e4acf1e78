/*
 * Destory removes this widget's GameObject after a 0.2 second delay through Unity's Destroy.
 */
namespace Fenratro.UI
{
    public class WgBattleGameObject : ImageLanguage
    {
        public void Destory()
        {
            Destroy(gameObject, 0.2f);
        }
    }
}
