// Stand-in for DOTween (DG.Tweening): the namespace the game imports; the game starts no DOTween tweens.
namespace DG.Tweening
{
	public static class DOTween { }
}
