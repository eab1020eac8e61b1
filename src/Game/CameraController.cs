/*
 * A MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Game
{
    public sealed class CameraController : MonoBehaviour
    {
    }
}
