// Stand-in for the namespaces of outside packages that the scripts name only in `using` lines (Anti-Cheat
// Toolkit, PolyNav, RT particle colliders, TelneTo ColorArmy, Radish pooler, UniRx.Async, DOTween's easing).
// A namespace with no type does not reach another assembly, so each holds one internal marker class.
namespace CodeStage.AntiCheat.Storage { internal static class UsingOnlyMarker { } }
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class UsingOnlyMarker { } }
namespace CodeStage.AntiCheat.Utils { internal static class UsingOnlyMarker { } }
namespace PolyNav { internal static class UsingOnlyMarker { } }
namespace RTParticleColliders { internal static class UsingOnlyMarker { } }
namespace TelneTo.ColorArmy { internal static class UsingOnlyMarker { } }
namespace TelneTo.ColorArmy.Cannon { internal static class UsingOnlyMarker { } }
namespace Radish.Pooler { internal static class UsingOnlyMarker { } }
namespace UniRx.Async { internal static class UsingOnlyMarker { } }
namespace DG.Tweening.Core.Easing { internal static class UsingOnlyMarker { } }
