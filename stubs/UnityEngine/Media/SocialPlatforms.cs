// Stand-in for Unity's UnityEngine.SocialPlatforms namespace, written for this project.
// The game imports the namespace but uses nothing from it; this type only makes the namespace exist.
namespace UnityEngine.SocialPlatforms
{
    internal static class NamespacePlaceholder { }
}
