/*
 * Binds the services that must live as components on the persistent main "Game" object: the object
 * itself under a name, then UpdaterManager and the platform, each added to that object on its
 * first request.
 */
using Fenratro.Platform;
using Fenratro.Utility;
using Ninject;
using Ninject.Modules;
using System;
using UnityEngine;

namespace Fenratro
{
    public class MonoBehaviourBindingModule : NinjectModule
    {
        public override void Load()
        {
            Bind<GameObject>()
                .ToMethod(OnCreateMainGameObject)
                .InSingletonScope()
                .Named(GameConfig.MainGameObjectName);
            Bind<UpdaterManager>()
                .ToMethod(OnCreateUpdaterManager)
                .InSingletonScope();
            Bind<IPlatform>()
                .ToMethod(OnCreatePlatform)
                .InSingletonScope();
        }

        private GameObject OnCreateMainGameObject(Ninject.Activation.IContext arg)
        {
            // Reuses a loaded object named "Game" if one exists; otherwise a new one is created.
            GameObject[] objs = UnityEngine.Object.FindObjectsOfType<GameObject>();
            GameObject obj = Array.Find(objs, item => item.name == GameConfig.MainGameObjectName);
            if (obj == null)
            {
                obj = new GameObject(GameConfig.MainGameObjectName);
            }
            UnityEngine.Object.DontDestroyOnLoad(obj);
            return obj;
        }

        private UpdaterManager OnCreateUpdaterManager(Ninject.Activation.IContext arg)
        {
            var obj = Kernel.Get<GameObject>(GameConfig.MainGameObjectName);
            // Singleton scope makes this factory run once, so only one UpdaterManager is added.
            return obj.AddComponent<UpdaterManager>();
        }

        private IPlatform OnCreatePlatform(Ninject.Activation.IContext context)
        {
            var obj = Kernel.Get<GameObject>(GameConfig.MainGameObjectName);
            var platform = obj.AddComponentIfNotExist<SteamPlatform>(false);
            // The component isn't created by the kernel, so its dependencies are injected here.
            context.Kernel.Inject(platform);
            return platform;
        }
    }

}
