// Stand-in for Google Play Games Services (GooglePlayGames): signs in a local player, whose id the host sets, and answers a frame later.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>The id of the player on this device; the host sets it.</summary>
        public static string LocalUserId = "local-player";

        public static bool DebugLogEnabled { get; set; }

        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) InitializeInstance(new PlayGamesClientConfiguration());
                return instance;
            }
        }

        // As in the real plugin, only the first call makes the instance; later calls are ignored.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser => user;

        // Answered on a later frame. A silent sign-in only succeeds when the player signed in
        // before in this process and has not signed out; an interactive one signs in.
        public void Authenticate(Action<bool> callback, bool silent)
        {
            var go = new GameObject("PlayGamesSignIn");
            UnityEngine.Object.DontDestroyOnLoad(go);
            var pending = go.AddComponent<PendingSignIn>();
            pending.frame = Time.frameCount;
            pending.answer = () =>
            {
                if (!silent && !user.authenticated)
                {
                    user.authenticated = true;
                    Console.WriteLine("[Play Games] signed in as " + LocalUserId);
                }
                callback?.Invoke(user.authenticated);
            };
        }

        public void SignOut()
        {
            if (user.authenticated) Console.WriteLine("[Play Games] signed out");
            user.authenticated = false;
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string id => authenticated ? LocalUserId : "0";
        }

        class PendingSignIn : MonoBehaviour
        {
            public int frame;
            public Action answer;

            void Update()
            {
                if (Time.frameCount <= frame || answer == null) return;
                var a = answer;
                answer = null;
                Destroy(gameObject);
                a();
            }
        }
    }
}
