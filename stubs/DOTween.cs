// Stand-in for the DOTween asset: the scripts import its namespace and use nothing of it.
namespace DG.Tweening
{
}
