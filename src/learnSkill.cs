/*
 * Runs a skill-learning pickup. While it is activated, a counter climbs and the texture steps
 * through six stages. Once the counter passes six, it spawns a light ray, grants the next
 * unlearned power through PlayerPrefs and hides itself for good. increase and decrease switch the
 * climb on and off, and decrease also resets the counter to zero. playerTarget must have supplied
 * the object that receives addPower before the counter passes six, because learnedSkill sends to
 * it.
 */
using System;
using UnityEngine;

[Serializable]
public class learnSkill : MonoBehaviour
{
    public bool beginningElder;
    public Texture[] textures;
    public GameObject lightRay;
    public GUIText learnText;
    public GUITexture learnGUI;
    public AudioClip heartSound;
    /// <summary>
    /// isFinished latches true after learning; counter is the charge, running from 0 to just past
    /// 6.
    /// </summary>
    private bool isActivated;
    private bool isFinished;
    private float counter;
    private GameObject target;

    public virtual void Start()
    {
        decrease();
    }

    public virtual void Update()
    {
        Vector3 position;
        Vector3 localScale;
        if (isFinished)
        {
            return;
        }
        position = transform.position;
        position.z = -0.5f;
        transform.position = position;
        // Mirrors the parent's horizontal flip so the sprite faces the same way; the magnitude
        // stays 0.25.
        if (!(transform.parent.localScale.x >= 0))
        {
            localScale = transform.localScale;
            localScale.x = -0.25f;
            transform.localScale = localScale;
        }
        else
        {
            localScale = transform.localScale;
            localScale.x = 0.25f;
            transform.localScale = localScale;
        }
        if (isActivated)
        {
            // Charges three times faster than real time, so about two seconds of activation pass
            // 6, e.g. 2.01 s gives 6.03.
            counter += Time.deltaTime*3;
        }
        else
        {
            counter -= Time.deltaTime;
            if (!(counter >= 0))
            {
                counter = 0f;
            }
        }
        // Stage n shows while counter is strictly between n and n+1, e.g. 2.4 shows textures[2];
        // exact integers keep the current texture, and textures needs at least six entries.
        for (int stage = 0; stage < 6; stage++)
        {
            if (!(counter <= stage) && !(counter >= stage + 1) && renderer.material.mainTexture != textures[stage])
            {
                renderer.material.mainTexture = textures[stage];
            }
        }
        // Runs once: after isFinished is set, Update returns at once and increase and decrease do
        // nothing.
        if (!(counter <= 6))
        {
            UnityEngine.Object.Instantiate(lightRay, transform.position, Quaternion.Euler(90f, 0f, 0f));
            learnedSkill();
            particleSystem.Stop();
            renderer.enabled = false;
            isFinished = true;
        }
    }

    public virtual void increase()
    {
        if (!isFinished)
        {
            isActivated = true;
            particleSystem.Play();
            renderer.enabled = true;
            audio.PlayOneShot(heartSound);
        }
    }

    public virtual void decrease()
    {
        if (!isFinished)
        {
            isActivated = false;
            particleSystem.Stop();
            renderer.enabled = false;
            counter = 0f;
        }
    }

    public virtual void playerTarget(GameObject tg)
    {
        target = tg;
    }
    
    public virtual void learnedSkill()
    {
        bool used;
        GameObject cam;
        Vector3 screenPos;
        GUIText learnedText;
        GameObject gui;
        // At most one power is granted per call: double jump for the beginning elder, otherwise
        // the first of dash, razor and antler whose key reads 0; if all are set, the text keeps
        // its prefab value.
        used = false;
        SendMessageUpwards("finished", SendMessageOptions.DontRequireReceiver);
        cam = UnityEngine.GameObject.Find("001 - Camera/Gameplay Camera");
        // Turns the screen point into 0 to 1 coordinates for GUITexture placement, e.g. x 480 on a
        // 960-wide screen becomes 0.5.
        screenPos = cam.camera.WorldToScreenPoint(transform.position);
        screenPos.x = screenPos.x/Screen.width;
        screenPos.y = screenPos.y/Screen.height;
        screenPos.z = 0f;
        UnityEngine.Object.Instantiate(learnGUI, screenPos, Quaternion.Euler(0f, 0f, 0f));
        learnedText = (GUIText)UnityEngine.Object.Instantiate(learnText, new Vector3(0.5f, 0.15f, 0f), Quaternion.Euler(0f, 0f, 0f));
        if (beginningElder && !used)
        {
            learnedText.guiText.text = "Learned Double Jump";
            PlayerPrefs.SetInt("jumpPower", 1);
            used = true;
        }
        if ((PlayerPrefs.GetInt("dashPower") == 0 && !used))
        {
            learnedText.guiText.text = "Learned Dash";
            PlayerPrefs.SetInt("dashPower", 1);
            used = true;
        }
        if ((PlayerPrefs.GetInt("razorPower") == 0 && !used))
        {
            learnedText.guiText.text = "Learned Razor Hoof";
            PlayerPrefs.SetInt("razorPower", 1);
            used = true;
        }
        if ((PlayerPrefs.GetInt("antlerPower") == 0 && !used))
        {
            learnedText.guiText.text = "Learned Piercing Antler";
            PlayerPrefs.SetInt("antlerPower", 1);
            used = true;
        }
        // Sent after the PlayerPrefs writes, so the player and the GUI read the new power values.
        target.SendMessage("addPower", SendMessageOptions.DontRequireReceiver);
        gui = UnityEngine.GameObject.Find("GUI");
        gui.BroadcastMessage("updateSkills", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Reports completion upward without granting any power.
    /// </summary>
    public virtual void alreadyUsed()
    {
        SendMessageUpwards("finished", SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual void Main()
    {
    }
}
