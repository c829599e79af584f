// Stand-in for UnityEngine.UI and UI.Effects: src only names them in a using, so each holds a placeholder.
namespace UnityEngine.UI { class Placeholder { } }
namespace UI.Effects { class Placeholder { } }
