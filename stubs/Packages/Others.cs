// Stand-ins for packages the scripts only import or hold: MoveBehaviour (a third-party character
// controller, no member called), DG.Tweening and BansheeGz.BGSpline (namespaces only imported).
using UnityEngine;

public class MoveBehaviour : MonoBehaviour { }

namespace DG.Tweening
{
    internal sealed class Imported { }
}

namespace BansheeGz.BGSpline.Components
{
    internal sealed class Imported { }
}
