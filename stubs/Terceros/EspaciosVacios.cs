// Stand-in for DOTween and the ObroRix asset: the game only imports their namespaces
// (using DG.Tweening; using ObroRix;) and uses nothing from them.
namespace DG.Tweening {
	internal static class EspacioDeDOTween { }
}

namespace ObroRix {
	internal static class EspacioDeObroRix { }
}
