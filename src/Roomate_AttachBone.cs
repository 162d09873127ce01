/*
 * For objects not flagged as hand, GetTarget reads a number from the object's name after its first
 * two characters and finds the object named "Node 0 Link " plus that number. The class also holds
 * a rewind index.
 */
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;

public class Roomate_AttachBone : MonoBehaviour
{
    public Transform target;
    private int number;
    public bool hand;

    private int m_rewindIndex;
    public int closestRewindIndex;

    public void TorvaBexStart()
    {
        GetTarget();
    }

    public void GetTarget()
    {
        if(hand == false)
        {
            // The name "xx12" gives 12 and the target "Node 0 Link 12". Non-numeric text makes
            // int.Parse throw, and a missing node makes .transform throw.
            number = int.Parse(this.transform.name.Substring(2));
            target = GameObject.Find("Node 0 Link " + number).transform;         
        }
    }

    public void TorvaBexUpdate()
    {

    }

    public void SetRewindIndex(int rewindIndex)
    {
        m_rewindIndex = rewindIndex;
    }

    public int GetRewindIndex()
    {
        return m_rewindIndex;
    }
}
