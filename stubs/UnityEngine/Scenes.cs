// Stand-in for UnityEngine.SceneManagement and UnityEngine.Analytics. Scenes are built by the player, registered by
// name. LoadSceneAsync reports progress up to 0.9 while activation is held, then drops the old scene's objects (but
// DontDestroyOnLoad ones) and builds the new one. Analytics records each event it is sent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        /// <summary>The name of the scene last built.</summary>
        public static string ActiveSceneName { get; private set; }

        /// <summary>What the scene file held: a method that creates the scene's objects.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException($"Scene '{sceneName}' is not in the build.");
            var op = new AsyncOperation { sceneName = sceneName };
            loading.Add(op);
            return op;
        }

        internal static void Reset()
        {
            loading.Clear();
            ActiveSceneName = null;
        }

        internal static void LoadFirst(string name) => Build(name);

        internal static void Update()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                op.progress = Math.Min(0.9f, op.progress + 0.15f);
                if (op.progress < 0.9f || !op.allowSceneActivation) continue;
                loading.Remove(op);
                foreach (GameObject go in Engine.AllObjects.ToArray())
                    if (!go.destroyed && !go.isPrefab && go.transform.parent == null && !go.persistent) Engine.DestroyNow(go);
                Build(op.sceneName);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void Build(string name)
        {
            ActiveSceneName = name;
            Engine.BeginBuild();
            try { builders[name](); }
            finally { Engine.EndBuild(); }
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>Every event sent, as "name" or "name: value".</summary>
        public static readonly List<string> Events = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SendEvent(string customEventName, object value, int ver = 1, string prefix = "")
        {
            Events.Add($"{prefix}{customEventName}: {value}");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Events.Add($"transaction {productId}: {amount} {currency}");
            return AnalyticsResult.Ok;
        }

        internal static void Reset() => Events.Clear();
    }
}
