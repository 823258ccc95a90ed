/*
 * Eases the scene's fog end distance. It starts at 120, and after doDay it shrinks at 5 units per
 * second to fogMin, then grows back at the same rate to about fogMax, where it stays.
 */
using System;
using UnityEngine;

[Serializable]
public class morningFog : MonoBehaviour
{
    public float fogMin;
    public float fogMax;
    private bool addFog;
    private bool removeFog;
    private float fogAmount;

    public morningFog()
    {
        fogMin = 35f;
        fogMax = 120f;
        removeFog = true;
        fogAmount = 120f;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // One dip per doDay: 120 down to 35 takes 17 seconds before removeFog takes over.
        if ((addFog && !(fogAmount < fogMin)))
        {
            fogAmount -= Time.deltaTime*5;
            if (!(fogAmount > fogMin))
            {
                addFog = false;
                removeFog = true;
            }
        }
        if ((removeFog && !(fogAmount > fogMax)))
        {
            fogAmount += Time.deltaTime*5;
        }
        RenderSettings.fogEndDistance = fogAmount;
    }

    public virtual void doDay()
    {
        addFog = true;
        removeFog = false;
    }
    
    public virtual void Main()
    {
    }
}
