using UnityEngine;
using System;

public class CamAimingController : MonoBehaviour
{
    public Transform CameraTransform;
    public Transform CurrentTarget;
    public LayerMask FocusLayerMask;

    private Camera MainCamera;

    public float MaxCenterPointDistance = 1000f;
    public float AngleRange = 30f;

    void Awake()
    {
        this.MainCamera = Camera.main;
    }

    public void HardAimAtPosition(Vector3 position)
    {
        this.CameraTransform.LookAt(position, Vector3.up);
    }

    public void HardResetAiming()
    {
        this.CameraTransform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// The 3D position of the middle of your screen. Used when locking on to targets to set where the player
    /// is aiming when no other target is getting hit on screen (essentially into the distance).
    /// </summary>
    Vector3 GetCenterAimPoint()
    {
        // Viewport (0.5, 0.5) is the screen centre.
        Ray camRay = this.MainCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

        RaycastHit hit;
        if (Physics.Raycast(camRay, out hit, this.MaxCenterPointDistance, this.FocusLayerMask))
        {
            return hit.point;
        }


        // Nothing on FocusLayerMask was hit, so aim at a point MaxCenterPointDistance along the
        // ray.
        return camRay.GetPoint(this.MaxCenterPointDistance);
    }

    void Update()
    {
        Action action;
        if (Input.GetMouseButton(1))
        {
            action = TargetedUpdate;
        }
        else
        {
            action = NormalUpdate;
        }
        EaseRotation(action);
    }

    void TargetedUpdate()
    {
        // Cleared every frame, so the camera stops following an object once it is released.
        this.CurrentTarget = null;
        
        if (BetterDragRigidbodies.Instance != null)
        {
            // grab dragged object
            var draggedObject = BetterDragRigidbodies.Instance.CurrentDraggedObject;
            if (draggedObject != null)
            {
                this.CurrentTarget = BetterDragRigidbodies.Instance.DragGUIObject.transform;
            }
        }

        AimTowardsTarget();
    }
    void NormalUpdate()
    {
        AimTowardsNormal();
    }

    Vector3 GetWantedAimPos()
    {
        if (this.CurrentTarget != null)
        {
            return this.CurrentTarget.position;
        }    
        else
        {
            return GetCenterAimPoint();
        }
    }

    void AimTowardsTarget()
    {
        HardAimAtPosition(GetWantedAimPos());
    }

    void AimTowardsNormal()
    {
        HardResetAiming();
    }    

    /// <summary>
    /// Calls the aim action and then restricts the rotation to a certain angle and eases it over time.
    /// </summary>
    void EaseRotation(Action aimAction)
    {
        // The aim actions snap the rotation, so the previous rotation is kept to ease from.
        Quaternion lastRotation = this.CameraTransform.localRotation;
        aimAction();
        // Moves a fraction of the way each frame, about 0.17 at 60 fps, giving an exponential
        // ease.
        Quaternion slerped = Quaternion.Slerp(
            lastRotation,
            this.CameraTransform.localRotation,
            Time.deltaTime * 10f
        );
        // Limits the result to AngleRange degrees from the parent's forward, 30 by default.
        this.CameraTransform.localRotation = Quaternion.RotateTowards(
            Quaternion.identity,
            slerped,
            AngleRange
        );
    }
}
