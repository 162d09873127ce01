/*
 * Shows incoming messages on a phone; each message is a child of cooCam, and only one is shown at
 * a time. RecieveMessage shows the message, sets up the yes, no and next buttons and their two
 * lights from its flags, and starts a buzz. Update turns the buzz timer into shaking and sound,
 * and fades the flash overlay in and out until the player has looked long enough. It also pulses
 * the lights. Disab and Enab switch a button together with its look object and renderer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Roommate_Phone : MonoBehaviour
{
    public Roommate_LookObject lookObject;

    private MeshRenderer flashRenderer;

    public gamescript m_game;

    public MeshRenderer flashOcculus;
    public MeshRenderer flashNotOcculus;

    public Renderer phonrMouse;

    public phonebutton yes;
    public phonebutton no;
    public phonebutton next;


    public Transform cooCam;

    private Vector3 startLocal;

    private float buzzTimer;
    private float flashTimer;
    public bool flash;

    List<Transform> phoneMessage = new List<Transform>();

    private Transform m_activeMessage;

    public AudioClip vibSound;

    public AudioSource audioSource;

    private float crossScale;

    private float baseVol;

    public Light xLight;
    public Light cLight;

    private float m_baseIn;
    private Color m_basecolor;
    public Color flashColor;

    private float m_pulseTime;

    public GameObject[] destroyList;

    public GameObject screen;

    /// <summary>
    /// The starting light intensity and colour are kept as the pulse peak and the no light's normal
    /// colour. Every message starts hidden, and all three buttons start disabled.
    /// </summary>
    private void Start()
    {
        m_baseIn = xLight.intensity;
        m_basecolor = xLight.color;

        xLight.enabled = false;
        cLight.enabled = false;

        baseVol = audioSource.volume;

        for (int i = 0; i < cooCam.childCount; i++)
        {
            phoneMessage.Add(cooCam.GetChild(i));
        }

        for (int i = 0; i < phoneMessage.Count; i++)
        {
            phoneMessage[i].gameObject.SetActive(false);
        }

        startLocal = this.transform.localPosition;

        LockPhone();

        flashOcculus.material.color = new Color(1f, 1f, 1f, 0f);
        flashNotOcculus.material.color = new Color(1f, 1f, 1f, 0f);
    }

    private void Update()
    {

        // While buzzTimer is positive, the phone jitters up to 0.01 units around its rest
        // position.
        if(buzzTimer > 0f)
        {
            this.transform.localPosition = startLocal + UnityEngine.Random.insideUnitSphere * 0.01f;
            if(!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }
        else
        {
            this.transform.localPosition = startLocal;
        }

        // Volume fades over the last 0.025 s of the buzz: buzzTimer 0.0125 gives 0.5, and anything
        // from 0.025 up gives full volume.
        audioSource.volume = Mathf.Clamp01(buzzTimer * 40f);



        buzzTimer -= Time.deltaTime;

        // flashRenderer is assigned only in RecieveMessage. While flashing, buzzTimer is held at
        // 0.05 so the phone keeps buzzing, and the overlay alpha follows abs(sin(2t)), repeating
        // every pi/2 seconds. The flash ends once the look object reports more than 0.7 s of
        // looking.
        if(flash == true)
        {
            buzzTimer = 0.05f;
            flashTimer += Time.deltaTime;
            flashRenderer.material.color = new Color(1f, 1f, 1f, Mathf.Abs(Mathf.Sin(flashTimer * 2f)));


            if(lookObject.GetLookTime() > 0.7f)
            {
                flash = false;
                flashRenderer.material.color = new Color(1f, 1f, 1f, 0f);
            }
        }

        m_pulseTime += Time.deltaTime;
        // Both lights pulse with abs(sin(t)), peaking every pi seconds; the intensity changes
        // whether or not a light is enabled.
        xLight.intensity = Mathf.Lerp(0f, m_baseIn, Mathf.Abs(Mathf.Sin(m_pulseTime)));
        cLight.intensity = Mathf.Lerp(0f, m_baseIn, Mathf.Abs(Mathf.Sin(m_pulseTime)));
    }

    /// <summary>
    /// The listed objects and the screen's MeshCollider are removed at once, while phonrMouse is
    /// destroyed at the end of the frame.
    /// </summary>
    public void DestroyShit()
    {
        for(var i = 0; i < destroyList.Length;i++)
        {
            DestroyImmediate(destroyList[i]);
        }

        xLight.enabled = false;
        cLight.enabled = false;

        Destroy(phonrMouse);
        DestroyImmediate(screen.GetComponent<MeshCollider>());
    }

    /// <summary>
    /// messageName must match a child of cooCam; otherwise messageIndex stays -1 and indexing
    /// throws. With duplicate names, the last match wins. Flags: 0 hides the button, 1 shows it, 2
    /// shows next in no's place.
    /// </summary>
    public void RecieveMessage(string messageName, int yesOn, int noOn)
    {

        if(m_game.cam.IsOcculus == true)
        {
            flashRenderer = flashOcculus;
        }
        else
        {
            flashRenderer = flashNotOcculus;
        }

        xLight.enabled = false;
        cLight.enabled = false;

        yes.Reset();
        no.Reset();

        int messageIndex = -1;

        for (int i = 0; i < phoneMessage.Count; i++)
        {
            if (phoneMessage[i].name == messageName)
            {
                messageIndex = i;
            }
        }


        // The flash starts only if the player has looked at the phone for less than 0.2 s.
        if (lookObject.GetLookTime() < 0.2f)
        {
            flash = true;
            flashTimer = 0f;
            flashRenderer.material.color = new Color(1f, 1f, 1f, 0f);
        }

        if (m_activeMessage != null)
        {
            m_activeMessage.gameObject.SetActive(false);
        }

        // The 0 and 1 flags are applied first, and the 2 case overrides afterward. With yesOn 2
        // and noOn 1, the no button and its base-coloured light are enabled, then no is disabled
        // again, next takes its place, and the light switches to flashColor. The yes button keeps
        // whatever state it had before.
        if(yesOn == 0)
        {
            Disab(yes);
            cLight.enabled = false;
        }

        if(yesOn == 1)
        {
            Enab(yes);
            cLight.enabled = true;
        }

        if(noOn == 0)
        {
            Disab(no);
            xLight.enabled = false;
        }

        if(noOn == 1)
        {
            Enab(no);
            xLight.color = m_basecolor;
            xLight.enabled = true;
        }

        if (noOn == 2 || yesOn == 2)
        {
            next.transform.position = no.transform.position;
            Disab(no);
            Enab(next);
            xLight.enabled = true;
            xLight.color = flashColor;
        }

        if(yesOn != 2 && noOn != 2)
        {
            Disab(next);
        }

        phoneMessage[messageIndex].gameObject.SetActive(true);

        m_activeMessage = phoneMessage[messageIndex];
        // A new message buzzes for half a second.
        buzzTimer = 0.5f;

    }

    /// <summary>
    /// Turning off the button's look object also zeroes that object's look timers at its next
    /// LateUpdate.
    /// </summary>
    private void Disab(phonebutton b)
    {
        b.disabled = true;

        if(b.m_lookObject != null)
        {
            b.m_lookObject.enble = false;
        }
            

        b.renderer.enabled = false;
    }

    private void Enab(phonebutton b)
    {
        b.disabled = false;

        if (b.m_lookObject != null)
        {
            b.m_lookObject.enble = true;
        }

        b.renderer.enabled = true;
        
    }

    private void LockPhone()
    {
        Disab(no);
        Disab(yes);
        Disab(next);
    }

    /// <summary>
    /// Hides the current message but keeps m_activeMessage, so the next RecieveMessage deactivates
    /// it again.
    /// </summary>
    private void ClearScreen()
    {
        if(m_activeMessage != null)
        {
            m_activeMessage.gameObject.SetActive(false);
        }
    }
}
