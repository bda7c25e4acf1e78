/*
 * Supplies Lua source to MoonSharp from the game's resource provider. ScriptFileExists reads a
 * script from the battle script path and caches its text, and LoadFile returns only that cached
 * text. A name must therefore pass the existence check before it can be loaded.
 */
using MoonSharp.Interpreter.Loaders;
using System.Collections.Generic;
using Fenratro.Data;
using Fenratro.Utility;

namespace Fenratro.Resource
{
    public class LuaScriptLoader : ScriptLoaderBase
    {
        public LuaScriptLoader(IResourceProvider resource)
        {
            this.resource = resource;
            // With the single pattern "?", a module name reaches ScriptFileExists unchanged. For
            // example, "skill" is read from BattleLuaScriptPath + "skill.txt".
            ModulePaths = new string[] { "?" };
        }

        public override object LoadFile(string file, MoonSharp.Interpreter.Table globalContext)
        {
            // A file never confirmed by ScriptFileExists yields an empty script rather than an
            // error.
            if (!cache.ContainsKey(file))
                return string.Empty;

            return cache[file];
        }

        public override bool ScriptFileExists(string name)
        {
            string qname = GameConfig.BattleLuaScriptPath + name + ".txt";
            var source = resource.LoadString(qname);
            if (null == source || source.Length == 0)
                return false;

            // The first text stored for a name is kept, even if the provider returns different
            // text later.
            if (cache.ContainsKey(name)) return true;

            cache.Add(name, source);

            return true;
        }

        private IResourceProvider resource;
        private Dictionary<string, string> cache = new Dictionary<string, string>();
    }
}
