// Stand-in for namespaces the scripts import without using a type from them (UnityEngineInternal, UnityEngine.SocialPlatforms.GameCenter).
namespace UnityEngineInternal
{
    public static class APIUpdaterRuntimeServices { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}
