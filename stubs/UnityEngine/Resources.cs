// Stand-in for Unity's engine (UnityEngine): Resources, filled by EngineHost.AddResource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

        // The latest registered under that path and of that type.
        public static Object Load(string path, Type systemTypeInstance) =>
            assets.FindLast(a => a.path == path && a.asset != null && systemTypeInstance.IsInstanceOfType(a.asset)).asset;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        internal static void Add(string path, Object asset) => assets.Add((path, asset));
        internal static void Clear() => assets.Clear();
    }
}
