/*
 * Flashes a light and plays thunder at random intervals while startParticle has switched it on.
 * Update counts down a 6 to 17 second timer and then starts doThunder. doThunder flickers
 * lightFloat, leaves it at 0.6 and plays the sound. Update fades the light back at 2.5 per second.
 * stopParticle blocks new strikes but lets a running flash finish.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class thunderManager : MonoBehaviour
{
    public GameObject thunderLight;
    public AudioClip thunderSound;
    private float lightFloat;
    private float thunderTime;
    private bool usingThunder;

    public thunderManager()
    {
    }

    public virtual void Start()
    {
        thunderTime = UnityEngine.Random.Range(6f, 17f);
    }

    public virtual void Update()
    {
        if (usingThunder)
        {
            thunderTime -= Time.deltaTime;
            if (!(thunderTime > 0f))
            {
                thunderTime = UnityEngine.Random.Range(6f, 17f);
                StartCoroutine_Auto(doThunder());
            }
        }
        if (!(lightFloat <= 0f))
        {
            lightFloat -= Time.deltaTime*2.5f;
        }
        thunderLight.light.intensity = lightFloat;
    }

    public virtual void startParticle()
    {
        usingThunder = true;
    }

    public virtual void stopParticle()
    {
        usingThunder = false;
    }

    public virtual IEnumerator doThunder()
    {
        // The bound is redrawn on each check, so there are always 8 to 29 flickers, weighted
        // toward fewer.
        for (int i = 0; i < UnityEngine.Random.Range(8, 30); i = (i + 1))
        {
            lightFloat = UnityEngine.Random.Range(0.3f, 0.6f);
            yield return new WaitForSeconds(0.025f);
        }
        lightFloat = 0.6f;
        audio.PlayOneShot(thunderSound);
    }
    
    public virtual void Main()
    {
    }
}
