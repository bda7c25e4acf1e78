/*
 * Binds the game's services to their implementations for the kernel that Game builds. Each binding
 * uses singleton scope, so every request for a service yields one shared instance. GameData is
 * made through a factory that asks GameData for its default state from this kernel.
 */
using Artemis;
using Fenratro.Controller;
using Fenratro.Creator;
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.Features;
using Fenratro.Manager;
using Fenratro.Resource;
using Fenratro.UI;
using Ninject.Modules;

namespace Fenratro
{
    public class GlobalBindingModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IResourceProvider>()
                .To<ResourceManager>()
                .InSingletonScope();
            Bind<IDataProvider>()
                .To<DataManager>()
                .InSingletonScope();
            Bind<IEventRouter>()
                .To<EventRouter>()
                .InSingletonScope();
            Bind<IEntityManager>()
                .To<EntityManager>()
                .InSingletonScope();
            Bind<ICullingManager>()
                .To<CullingManager>()
                .InSingletonScope();
            Bind<IBillboardManager>()
                .To<BillboardManager>()
                .InSingletonScope();
            Bind<ICoroutineRunner>()
                .To<UpdaterManager>()
                .InSingletonScope();

            Bind<EntityWorld>()
                .ToSelf()
                .InSingletonScope();
            Bind<GameWorldCreator>()
                .ToSelf()
                .InSingletonScope();
            Bind<GameWorldPool>()
                .ToSelf()
                .InSingletonScope();
            Bind<UIManager>()
                .ToSelf()
                .InSingletonScope();
            Bind<InputManager>()
                .ToSelf()
                .InSingletonScope();
            // The default is built once, on the first request; ReBoot and LoadAsync in Game
            // replace the static reference, not this singleton.
            Bind<GameData>()
                .ToMethod(OnCreateGameData)
                .InSingletonScope();

            Bind<MusicPlayer>()
                .ToSelf()
                .InSingletonScope();

            Bind<GameCursor>()
                .ToSelf()
                .InSingletonScope();
        }

        /// <summary>
        /// Kernel is the kernel this module was loaded into, so GetDefault can resolve other
        /// bindings through it.
        /// </summary>
        private GameData OnCreateGameData(Ninject.Activation.IContext arg) => GameData.GetDefault(Kernel);
    }
}
