// Plain stand-in of the Unity engine: Social (forwarded to Social.Active; by default a local platform whose user authenticates).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform s_Active;
        public static ISocialPlatform Active { get => s_Active ?? (s_Active = new Local()); set => s_Active = value; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    // Unity's built-in local platform: the user authenticates at once; scores and progress are accepted.
    public class Local : ISocialPlatform
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        readonly LocalUser m_User = new LocalUser();
        public ILocalUser localUser => m_User;
        /// <summary>
        /// Reports succeed here with no check and nothing stored, whereas Unity's local platform
        /// keeps the reported scores and achievement progress.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(true);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(true);
        public void ShowAchievementsUI() { }
    }
}
