// Stand-in for the namespaces UnityEngine.UI and UnityEngine.SocialPlatforms (engine not available here): src only names them.
namespace UnityEngine.UI
{
	internal static class Placeholder { }
}

namespace UnityEngine.SocialPlatforms
{
	internal static class Placeholder { }
}
