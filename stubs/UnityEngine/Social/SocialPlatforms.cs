// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces (the social API the Play Games plug-in implements).
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's ISocialPlatform also declares ReportProgress and LoadScores, and its ILocalUser
    /// extends IUserProfile; these interfaces declare less.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void Authenticate(ILocalUser user, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }

    public interface IAchievementDescription
    {
        string id { get; }
        string title { get; }
        Texture2D image { get; }
        string achievedDescription { get; }
        string unachievedDescription { get; }
        bool hidden { get; }
    }
}
