/*
 * Switches the weather region when the player enters this trigger zone. OnTriggerEnter checks the
 * Player tag, then broadcasts the region method for each ticked flag to the object named
 * Generators and its children. Start must already have found that object. With several flags
 * ticked, the messages go out in the order orchard, cliff, snow, swamp, cave, desert, so the last
 * one sent decides the saved region.
 */
using System;
using UnityEngine;

[Serializable]
public class weatherTrigger : MonoBehaviour
{
    public bool orchardWeather;
    public bool cliffWeather;
    public bool snowWeather;
    public bool swampWeather;
    public bool caveWeather;
    public bool desertWeather;
    private GameObject generator;

    public weatherTrigger()
    {
    }

    public virtual void Start()
    {
        generator = GameObject.Find("Generators");
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if ((other.tag == "Player"))
        {
            if (orchardWeather)
            {
                generator.BroadcastMessage("useOrchardWeather", SendMessageOptions.DontRequireReceiver);
            }
            if (cliffWeather)
            {
                generator.BroadcastMessage("useCliffWeather", SendMessageOptions.DontRequireReceiver);
            }
            if (snowWeather)
            {
                generator.BroadcastMessage("useSnowWeather", SendMessageOptions.DontRequireReceiver);
            }
            if (swampWeather)
            {
                generator.BroadcastMessage("useSwampWeather", SendMessageOptions.DontRequireReceiver);
            }
            if (caveWeather)
            {
                generator.BroadcastMessage("useCaveWeather", SendMessageOptions.DontRequireReceiver);
            }
            if (desertWeather)
            {
                generator.BroadcastMessage("useDesertWeather", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    public virtual void Main()
    {
    }
}
