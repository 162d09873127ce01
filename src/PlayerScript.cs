/*
 * Each frame takes the viewer's position and forward direction, from the single camera when one is
 * assigned and otherwise from the midpoint of the left and right cameras, and casts a ray through
 * every collider along it. A hit can report itself to a Roommate_LookObject, place the graphic
 * marker on the object named "screen", or, for a phonebutton, pick one of three thumb target poses
 * by the sign of its local x. The thumb then eases toward that pose. The grabPhone and claving
 * flags drive the finger and arm bones toward fixed rotations.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;


public class PlayerScript : MonoBehaviour
{
    public Transform cameraLeft;
    public Transform cameraRight;
    public Transform graphic;
    public Transform monoculusCamera;
    public SonicScript sonic;
    public Vector3 pos;
    public Vector3 dir;
    public Transform thumbBase;
    public Transform thumbKnuckle;
    public Vector3 thumbBaseNone;
    public Vector3 thumbKnuckleNone;
    public Vector3 thumbBaseFalse;
    public Vector3 thumbKnuckleFalse;
    public Vector3 thumbBaseTrue;
    public Vector3 thumbKnuckleTrue;
    public Vector3 thumbKnucklePositionTrue;
    public Vector3 thumbKnucklePositionNone;
    private Vector3 m_targetBase;
    private Vector3 m_targetKnuckle;
    private Vector3 m_targetKnucklePos;
    public Transform crosshair;
    public Transform phone;
    public float pohoenlock;
    private Vector3 handPosition;
    public Transform shoulder;
    public Transform ikTarget;
    public bool grabPhone;
    public roommatejointmanager jointsm;


    private float baseDistanceShoulderToElbow;
    private float baseDistanceElbowToHand;




    public Transform hand;
    public Transform elbow;
    public List<Transform> ropeNodes;
    public List<Transform> joints;
    public UltimateRope rope;
    public IKLimb ik;
    public Transform clav;
    public Transform joint0;
    private bool claving;
    public Transform pinky;
    public Transform ring;
    public Transform middle;

    /// <summary>
    /// Fixed local Euler targets that the clavicle, wrist, hand, thumb and finger bones ease
    /// toward; nothing in this class changes them.
    /// </summary>
    private Vector3 clavRot = new Vector3(38.5f, 162.6f, 266.7f);
    public Transform realShoulder;
    public Transform realElbow;
    public Transform realWrist;
    public Transform realHand;
    public Transform realThumb;
    private Vector3 realShoulderRot = new Vector3(332.3f, 358.5f, 20.9f);
    private Vector3 realElbowRot = new Vector3(18.3f, 102.5f, 319.7f);
    private Vector3 realWristRot = new Vector3(1.31f, 13.13f, 43.4f);
    private Vector3 realHandRot = new Vector3(31.3f, 313.9f, 296.6f);
    private Vector3 realThumbRot = new Vector3(46.21f, 348.6f, 333.21f);
    private Vector3 pinkyHold = new Vector3(38f, 356f, 55f);
    private Vector3 ringHold = new Vector3(48f, 41f, 76f);
    private Vector3 middleHold = new Vector3(29f, 13f, 26f);
    public bool placeHandOnSonic;
    private float slapTimer;
    public bool lockHand;




    /// <summary>
    /// Targets start at the neutral thumb pose, so the first Update eases toward it before any
    /// button is seen; the distances and handPosition come from the scene pose at start.
    /// </summary>
    private void Start()
    {
        m_targetBase = thumbBaseNone;
        m_targetKnuckle = thumbKnuckleNone;
        m_targetKnucklePos = thumbKnucklePositionNone;


        baseDistanceElbowToHand = Vector3.Distance(elbow.position, hand.position);
        baseDistanceShoulderToElbow = Vector3.Distance(elbow.position, shoulder.position);

        handPosition = hand.position;

    }

    /// <summary>
    /// With two cameras, the average of their forward vectors is unit length only when the cameras
    /// agree: two unit vectors 90 degrees apart give a length of about 0.71.
    /// </summary>
    public Vector3 GetForward()
    {
        Vector3 forward;

        if (monoculusCamera != null)
        {
            forward = monoculusCamera.forward;
        }
        else
        {
            forward = (cameraLeft.forward + cameraRight.forward)/2f;
        }
        return forward;

    }

    public Vector3 GetPosition()
    {
        Vector3 position;

        if (monoculusCamera != null)
        {
            position = monoculusCamera.position;
        }
        else
        {
            position = (cameraLeft.position + cameraRight.position) / 2f;
        }
        return position;

    }

    /// <summary>
    /// Runs after all Update calls, so pos and dir end the frame matching any camera movement made
    /// during Update; Update reads them again before its raycast.
    /// </summary>
    private void LateUpdate()
    {
        pos = GetPosition();
        dir = GetForward();
    }

    private void Update()
    {


        

        pos = GetPosition();
        dir = GetForward();

        // The ray has no length limit, and RaycastAll returns hits in no set order, so when
        // several phonebuttons are hit, the last one in the array decides the thumb pose.
        var hits = Physics.RaycastAll(pos, dir);

        var hit = false;

        for(var i = 0; i < hits.Length;i++)
        {
            var h = hits[i];

            // Hit marks the look object as seen this frame; its own LateUpdate turns that into
            // look time.
            if(h.transform.gameObject.GetComponent<Roommate_LookObject>())
            {
                h.transform.gameObject.GetComponent<Roommate_LookObject>().Hit(h);
            }

            // The graphic is hidden again only when the ray hits nothing at all, so it stays
            // visible at its last point while the ray hits other objects.
            if(h.transform.name == "screen")
            {
                graphic.position = h.point;
                if(graphic.GetComponent<MeshRenderer>() != null)
                {
                    graphic.GetComponent<MeshRenderer>().enabled = true;
                }
            }

            // A button whose local x is exactly 0 matches neither branch and leaves hit false.
            if ((h).transform.localPosition.x > 0 && (h).transform.GetComponent<phonebutton>())
            {
                m_targetBase = thumbBaseTrue;
                m_targetKnuckle = thumbKnuckleTrue;
                m_targetKnucklePos = thumbKnucklePositionTrue;

                hit = true;

            }
            else if ((h).transform.localPosition.x < 0 && (h).transform.GetComponent<phonebutton>())
            {

                m_targetBase = thumbBaseFalse;
                m_targetKnuckle = thumbKnuckleFalse;
                m_targetKnucklePos = thumbKnucklePositionNone;

                hit = true;
            }
        }

        if(hit == false)
        {
            m_targetBase = thumbBaseNone;
            m_targetKnuckle = thumbKnuckleNone;
            m_targetKnucklePos = thumbKnucklePositionNone;
        }

        if (hits.Length == 0)
        {
            m_targetBase = thumbBaseNone;
            m_targetKnuckle = thumbKnuckleNone;
            m_targetKnucklePos = thumbKnucklePositionNone;

            if(graphic.GetComponent<MeshRenderer>() != null)
            {
                graphic.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        // Middle and ring fingers ease toward the hold pose, while the pinky snaps to it at once.
        if(grabPhone)
        {
            middle.localEulerAngles = Vector3.Slerp(middle.localEulerAngles, middleHold, Time.deltaTime * 1.5f);
            ring.localEulerAngles = Vector3.Slerp(ring.localEulerAngles, ringHold, Time.deltaTime * 1.5f);
            pinky.localEulerAngles = pinkyHold;
        }

        // A blend factor of deltaTime * 5 closes a fixed share of the remaining gap each frame,
        // about 8 percent at 60 fps, so the thumb approaches its target without landing on it
        // exactly.
        thumbBase.localRotation = Quaternion.Slerp(thumbBase.localRotation, Quaternion.Euler(m_targetBase), Time.deltaTime * 5f);

        thumbKnuckle.localRotation = Quaternion.Slerp(thumbKnuckle.localRotation, Quaternion.Euler(m_targetKnuckle), Time.deltaTime * 5f);
        thumbKnuckle.localPosition = Vector3.Lerp(thumbKnuckle.localPosition, m_targetKnucklePos, Time.deltaTime * 5f);


        // claving is only ever set to true, by moveclavtoface, so once started the clavicle and
        // arm bones keep easing toward their fixed rotations.
        if (claving)
        {
            clav.localEulerAngles = Vector3.Slerp(clav.localEulerAngles, clavRot, Time.deltaTime * 3f);
            realWrist.localEulerAngles = Vector3.Slerp(realWrist.localEulerAngles, realWristRot, Time.deltaTime * 2.8f);
            realHand.localEulerAngles = Vector3.Slerp(realHand.localEulerAngles, realHandRot, Time.deltaTime * 2.8f);
            realThumb.localEulerAngles = Vector3.Slerp(realThumb.localEulerAngles, realThumbRot, Time.deltaTime * 2.8f);
        }
    }

    public void Slap(Vector3 force)
    {
        jointsm.RopeMode2();
    }

    public void moveclavtoface()
    {
        claving = true;
    }
}
