namespace UnityEngine { class _E {} }
namespace UnityEngine.UI { class _E {} }
namespace UnityEngine.SceneManagement { class _E {} }
namespace UnityEngine.Purchasing { class _E {} }
namespace Facebook.Unity { class _E {} }
namespace Soomla.Store { class _E {} }
