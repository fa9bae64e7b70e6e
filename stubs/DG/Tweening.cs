// Stand-in for DOTween: the scripts only name its namespace. Compiled into the game itself, since an
// empty namespace is not seen from another assembly.
namespace DG.Tweening {
}
