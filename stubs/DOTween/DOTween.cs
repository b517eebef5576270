// Stand-in for the DOTween package (not on any registry): the scripts only import its namespaces,
// and a namespace exists in C# only when it declares a type, so each holds one empty type.
namespace DG.Tweening
{
	public static class DOTween { }
}

namespace DG.Tweening.Core
{
	public class DOTweenComponent { }
}

namespace DG.Tweening.Plugins.Options
{
	public struct NoOptions { }
}
