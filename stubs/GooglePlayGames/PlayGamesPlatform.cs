// Stand-in for Google Play Games' PlayGamesPlatform: a local social platform that signs in at once and keeps achievement progress in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// One platform per process, so sign-in and reported progress last across scene loads.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly LocalUser user = new LocalUser();
        private readonly List<Achievement> achievements = new List<Achievement>();

        private PlayGamesPlatform()
        {
        }

        /// <summary>
        /// Makes the Play Games platform Social.Active.
        /// </summary>
        public static void Activate()
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform();
            }
            Social.Active = instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// Keeps the latest progress of the id (in reporting order) and answers true.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievement achievement = achievements.Find(a => a.id == achievementID);
            if (achievement == null)
            {
                achievement = new Achievement { id = achievementID };
                achievements.Add(achievement);
            }
            achievement.percentCompleted = progress;
            if (callback != null)
            {
                callback(true);
            }
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null)
            {
                callback(achievements.ToArray());
            }
        }

        /// <summary>
        /// Prints one line per kept achievement, since there is no achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements: " + achievements.Count);
            foreach (Achievement achievement in achievements)
            {
                Debug.Log(achievement.id + " " + achievement.percentCompleted.ToString(CultureInfo.InvariantCulture) + "%" + (achievement.completed ? " completed" : string.Empty));
            }
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            /// <summary>
            /// Signs in at once; there is no sign-in service.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        private sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100d; } }
        }
    }
}
