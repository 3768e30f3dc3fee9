// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the active social platform and
// its local user, which the Google Play Games stand-in provides once activated.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class NoUser : ILocalUser
        {
            public string id => "0";
            public bool authenticated => false;
        }

        class NoPlatform : ISocialPlatform
        {
            public ILocalUser localUser { get; } = new NoUser();
        }

        public static ISocialPlatform Active { get; set; } = new NoPlatform();

        public static ILocalUser localUser => Active.localUser;
    }
}
