/*
 * Loads the named scene asynchronously only when resources come from asset bundles; otherwise it
 * just marks the step done. Example: "Town" loads "Scenes/Town/Town.unity".
 */
using System.Threading.Tasks;
using UnityEngine;

namespace Fenratro.Creator
{
    public class SceneCreateInfo : CreateInfo
    {
        private string sceneName;

        public SceneCreateInfo(string sceneName)
        {
            this.sceneName = sceneName;
        }

        public override async Task CreateModel()
        {
            if (GameConfig.IsResourcesLoadFromAssetBundle)
            {
                await Game.Resource.LoadSceneAsync($"Scenes/{sceneName}/{sceneName}" + ".unity");
            }

            isDone = true;
        }
    }
}
