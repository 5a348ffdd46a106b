// Stands in for the namespaces UnityEngine.SceneManagement and UnityEngine.SocialPlatforms, which src/ names in usings only.
namespace UnityEngine.SceneManagement { static class Namespace {} }
namespace UnityEngine.SocialPlatforms { static class Namespace {} }
