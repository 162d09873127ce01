/*
 * Curls five toes in a wave while m_toeCurl is set. Start records each toe bone's rest angles.
 * Update then adds a z rotation of up to 55 degrees on the first joint and 95 on the second,
 * scaled by Clamp01 of t minus a per-toe offset. The offsets make the pinky start first and the
 * thumb last.
 */
using UnityEngine;

public class Roomate_SonicFoot : MonoBehaviour
{
    public Transform thumbToe1;
    public Transform thumbToe2;

    public Transform pointerToe1;
    public Transform pointerToe2;

    public Transform middleToe1;
    public Transform middleToe2;

    public Transform ringToe1;
    public Transform ringToe2;

    public Transform pinkyToe1;
    public Transform pinkyToe2;

    private Vector3 m_tB1;
    private Vector3 m_tB2;

    private Vector3 m_pB1;
    private Vector3 m_pB2;

    private Vector3 m_mB1;
    private Vector3 m_mB2;

    private Vector3 m_rB1;
    private Vector3 m_rB2;

    private Vector3 m_iB1;
    private Vector3 m_iB2;

    public bool m_toeCurl;
    public float t;

    private void Start()
    {
        m_tB1 = thumbToe1.localEulerAngles;
        m_tB2 = thumbToe2.localEulerAngles;

        m_pB1 = pointerToe1.localEulerAngles;
        m_pB2 = pointerToe2.localEulerAngles;

        m_mB1 = middleToe1.localEulerAngles;
        m_mB2 = middleToe2.localEulerAngles;

        m_rB1 = ringToe1.localEulerAngles;
        m_rB2 = ringToe2.localEulerAngles;

        m_iB1 = pinkyToe1.localEulerAngles;
        m_iB2 = pinkyToe2.localEulerAngles;
    }

    private void Update()
    {
        // At t = 1.0 the pinky is fully curled (55/95), the ring toe is at 0.7 (38.5/66.5), the
        // middle at 0.4, the pointer at 0.1, and the thumb has not started; all toes are full at t
        // = 2.2. Clearing m_toeCurl leaves the toes where they are.
        if(m_toeCurl == true)
        {
            thumbToe1.localEulerAngles = new Vector3(
            m_tB1.x,
            m_tB1.y,
            m_tB1.z + Mathf.Clamp01(t - 1.2f) * 55f);

            thumbToe2.localEulerAngles = new Vector3(
            m_tB2.x,
            m_tB2.y,
            m_tB2.z + Mathf.Clamp01(t - 1.2f) * 95f);


            pointerToe1.localEulerAngles = new Vector3(
            m_pB1.x,
            m_pB1.y,
            m_pB1.z + Mathf.Clamp01(t - 0.9f) * 55f);

            pointerToe2.localEulerAngles = new Vector3(
            m_pB2.x,
            m_pB2.y,
            m_pB2.z + Mathf.Clamp01(t - 0.9f) * 95f);



            middleToe1.localEulerAngles = new Vector3(
            m_mB1.x,
            m_mB1.y,
            m_mB1.z + Mathf.Clamp01(t - 0.6f) * 55f);

            middleToe2.localEulerAngles = new Vector3(
            m_mB2.x,
            m_mB2.y,
            m_mB2.z + Mathf.Clamp01(t - 0.6f) * 95f);

            ringToe1.localEulerAngles = new Vector3(
            m_rB1.x,
            m_rB1.y,
            m_rB1.z + Mathf.Clamp01(t - 0.3f) * 55f);

            ringToe2.localEulerAngles = new Vector3(
            m_rB2.x,
            m_rB2.y,
            m_rB2.z + Mathf.Clamp01(t - 0.3f) * 95f);


            pinkyToe1.localEulerAngles = new Vector3(
            m_iB1.x,
            m_iB1.y,
            m_iB1.z + Mathf.Clamp01(t) * 55f);

            pinkyToe2.localEulerAngles = new Vector3(
            m_iB2.x,
            m_iB2.y,
            m_iB2.z + Mathf.Clamp01(t) * 95f);
        }


        // t grows by 5 per second even while m_toeCurl is false. Unless t is reset, setting the
        // flag 0.44 s or more after t was 0 jumps the toes straight to full curl.
        t += Time.deltaTime * 5f;
    }
}
