// Stand-in for the Facebook SDK: each call prints what it was told.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Initialises, then calls back.</summary>
        public static void Init(Action onInitComplete)
        {
            // Init finishes and calls back before it returns; the Facebook SDK calls back later.
            IsInitialized = true;
            Console.WriteLine("[fb] Init");
            onInitComplete();
        }

        public static void ActivateApp() => Console.WriteLine("[fb] ActivateApp");

        public static class Mobile
        {
            public static void SetAutoLogAppEventsEnabled(bool enabled) => Console.WriteLine("[fb] SetAutoLogAppEventsEnabled " + enabled);
            public static void SetAdvertiserIDCollectionEnabled(bool enabled) => Console.WriteLine("[fb] SetAdvertiserIDCollectionEnabled " + enabled);
        }
    }
}
