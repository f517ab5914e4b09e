// Stand-in for Firebase Analytics, an analytics server: each call prints one line.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, long parameterValue) =>
            Console.WriteLine($"analytics: {name} {parameterName}={parameterValue}");

        public static void SetCurrentScreen(string screenName, string screenClass) =>
            Console.WriteLine($"analytics: screen {screenName} ({screenClass})");
    }
}
