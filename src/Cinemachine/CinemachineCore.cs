using UnityEngine;

namespace Cinemachine
{
    /// <summary>
    /// Public interface for a CinemachineCamera.  Defines the functionality
    /// needed by the CinemachineCore/Brain to perform its blending.
    /// </summary>
    public interface ICinemachineCamera
    {
        /// <summary>Returns the name of this virtual camera.</summary>
        string Name { get; }

        /// <summary>Controls where the virtual camera is in the queue, relative to others.
        /// Higher numbers means higher priority.</summary>
        int Priority { get; set; }

        /// <summary>
        /// Object for the camera children to wwatch and copy its properties. 
        /// </summary>
        Transform LookAt { get; set; }

        /// <summary>
        /// Object for the camera children wants to move with (the body target).
        /// </summary>
        Transform Follow { get; set; }

        /// <summary>
        /// The current state of the camera
        /// </summary>
        CameraState State { get; }

        /// <summary>
        /// Returns the gameobject that owns this object.  Convenience wrapper for component.gameObject.
        /// </summary>
        GameObject VirtualCameraGameObject { get; }

        /// <summary>
        /// The currently live child camera, or this camera itself if it has none.
        /// </summary>
        ICinemachineCamera LiveChildOrSelf { get; }

        /// <summary>
        /// If parented to another vcam, return the parent vcam
        /// </summary>
        ICinemachineCamera ParentCamera { get; }
    
        /// <summary>
        /// API for the Brain to call when this virtual camera goes live.  This gives
        /// the camera the opportunity to reset its internal state to a known state (for example,
        /// zero the velocity of position dampers) so that the resulting shot doesn't depend
        /// on where the camera was the last time it was live.
        /// </summary>
        /// <param name="fromCam">The camera being deactivated.  May be null.</param>
        void OnTransitionFromCamera(ICinemachineCamera fromCam);

        /// <summary>Internal use only.  Called by CinemachineCore at a override point in the
        /// pipeline, for adding additional bookkeeping after the component pipeline has run.
        /// Will be called after the pipeline is done.</summary>
        void UpdateCameraState(Vector3 worldUp, float deltaTime);
    }
 
    /// <summary>
    /// Interface for virtual camera components.  These are called by the vcam at certain stages of the pipeline.
    /// Cinemachine mixes the CameraState output of each component vcam and feeds the result
    /// to the component vcams, to give them the opportunity to adjust the state further.
    /// </summary>
    public interface ICinemachineComponent
    {
        /// <summary>The component should return true if it contains valid
        /// data and is ready to contribute to the camera state</summary>
        bool IsValid { get; }

        /// <summary>
        /// Get the owning virtual camera
        /// </summary>
        ICinemachineCamera VirtualCamera { get; }

        /// <summary>
        /// The stage of the pipeline in which this component operates.
        /// </summary>
        CinemachineCore.Stage Stage { get; }

        /// <summary>
        /// Call this to apply mutations to the camera state.  Cinemachine
        /// will mix the requests from all component vcams and pass the resulting
        /// state to all vcams, to give the components the opportunity to adjust 
        /// the state further.
        /// </summary>
        CameraState MutateCameraState(CameraState curState, CameraState statePrevFrame, float deltaTime);
    }
}
