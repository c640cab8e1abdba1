// Stand-in for the namespaces of Unity's Cinematic Effects, the Highlighting System and the AssetBundle Manager, and DOTween's
// root namespace DG: the scripts only import them. A namespace exists in an assembly only through a type, hence one hidden type each.
namespace UnityStandardAssets.CinematicEffects { class Imported { } }
namespace HighlightingSystem { class Imported { } }
namespace AssetBundles { class Imported { } }
namespace DG { class Imported { } }
