// Stand-in for Cinemachine 2 (namespace Cinemachine): the virtual camera's priority as plain state,
// plus the CameraState and CinemachineCore.Stage that src/Cinemachine/CinemachineCore.cs's interfaces name.
// No brain blends the cameras here.
using UnityEngine;

namespace Cinemachine
{
    public struct CameraState
    {
    }

    public sealed class CinemachineCore
    {
        public enum Stage { }
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        /// <summary>The live camera is the one with the highest priority.</summary>
        public int Priority { get; set; } = 10;
    }
}
