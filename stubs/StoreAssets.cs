// Stand-ins for the store assets that the scripts use; of the last three, nothing is called.
using UnityEngine;

namespace Invector
{
    public class v_AIController : MonoBehaviour
    {
        public float currentHealth;
    }
}

public class ThirdPersonOrbitCamBasic : MonoBehaviour
{
}

public class MapCanvasController : MonoBehaviour
{
    public Transform playerTransform;
}

public class MapMarker : MonoBehaviour
{
}

namespace DG.Tweening
{
}

namespace GoogleARCore
{
}

namespace ArabicSupport
{
}
