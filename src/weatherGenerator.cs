/*
 * Chooses and applies weather per region, follows the player and keeps the last region in
 * PlayerPrefs. Start restores the saved region into one of six flags. A 33% roll then starts
 * weather at once; otherwise startWeather starts it after two to three minutes. Both paths roll
 * wind and thunder and call initiateParticles. The region methods are reached by weatherTrigger
 * broadcasts, initiateParticles and wentOutdoors; they send startParticle and stopParticle to the
 * rain, snow, wind and thunder objects, then record their region. Update keeps the object five
 * units above the player and ramps the rain volume while a sound flag is set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class weatherGenerator : MonoBehaviour
{
    public GameObject rain;
    public GameObject wind;
    public GameObject snow;
    public GameObject thunder;
    /// <summary>
    /// False until a start path runs; while false, the region methods that check it only record the
    /// region and leave the particles alone.
    /// </summary>
    private bool usingWeather;
    private GameObject target;
    /// <summary>
    /// Rain volume fade flags; each clears itself once the volume reaches its limit.
    /// </summary>
    private bool rainSoundOn;
    private bool rainSoundOff;
    private bool useWind;
    private bool useThunder;
    /// <summary>
    /// At most one of these six is true, because each matching branch of setSavedWeather sets one
    /// and clears the rest; an unknown name leaves them as they were.
    /// </summary>
    private bool usingOrchard;
    private bool usingCliff;
    private bool usingCave;
    private bool usingSnow;
    private bool usingSwamp;
    private bool usingDesert;
    /// <summary>
    /// One of orchard, cliff, cave, snow, swamp or desert, also stored under the PlayerPrefs key of
    /// the same name.
    /// </summary>
    private string lastWeatherUsed;

    public weatherGenerator()
    {
    }

    public virtual void Start()
    {
        float weatherChance;
        lastWeatherUsed = PlayerPrefs.GetString("lastWeatherUsed");
        // An empty saved value falls back to orchard, which is written back so later runs read it.
        if ((lastWeatherUsed == string.Empty))
        {
            lastWeatherUsed = "orchard";
            PlayerPrefs.SetString("lastWeatherUsed", lastWeatherUsed);
        }
        target = GameObject.FindGameObjectWithTag("Player");
        setSavedWeather();
        weatherChance = UnityEngine.Random.Range(0f, 100f);
        // A roll below 33, about one in three, starts weather at once, e.g. 20.5 forces it while
        // 50 waits.
        if (!(weatherChance >= 33f))
        {
            forceStartWeather();
        }
        else
        {
            StartCoroutine_Auto(startWeather());
        }
    }

    public virtual void findPlayer()
    {
        target = GameObject.FindGameObjectWithTag("Player");
    }

    public virtual void Update()
    {
        Vector3 position;
        // Unity's == null also matches a destroyed object, so the player is looked up again after
        // being replaced.
        if (target == null)
        {
            findPlayer();
        }
        // Copies x, then y plus 5, keeping z, so the emitters stay above the player.
        position = transform.position;
        position.x = target.transform.position.x;
        transform.position = position;
        position = transform.position;
        position.y = target.transform.position.y + 5f;
        transform.position = position;
        if (rainSoundOn)
        {
            // Half a volume unit per second: silent to full volume takes two seconds.
            rain.audio.volume = rain.audio.volume + Time.deltaTime/2;
            if (!(rain.audio.volume < 1f))
            {
                rainSoundOn = false;
            }
        }
        if (rainSoundOff)
        {
            rain.audio.volume = rain.audio.volume - Time.deltaTime/2;
            if (!(rain.audio.volume > 0f))
            {
                rainSoundOff = false;
            }
        }
    }

    public virtual void setSavedWeather()
    {
        // Only the branch matching lastWeatherUsed runs; the flags change only through one of
        // these branches.
        if ((lastWeatherUsed == "orchard"))
        {
            usingOrchard = true;
            usingCliff = false;
            usingCave = false;
            usingSnow = false;
            usingSwamp = false;
            usingDesert = false;
        }
        if ((lastWeatherUsed == "cliff"))
        {
            usingOrchard = false;
            usingCliff = true;
            usingCave = false;
            usingSnow = false;
            usingSwamp = false;
            usingDesert = false;
        }
        if ((lastWeatherUsed == "cave"))
        {
            usingOrchard = false;
            usingCliff = false;
            usingCave = true;
            usingSnow = false;
            usingSwamp = false;
            usingDesert = false;
        }
        if ((lastWeatherUsed == "snow"))
        {
            usingOrchard = false;
            usingCliff = false;
            usingCave = false;
            usingSnow = true;
            usingSwamp = false;
            usingDesert = false;
        }
        if ((lastWeatherUsed == "swamp"))
        {
            usingOrchard = false;
            usingCliff = false;
            usingCave = false;
            usingSnow = false;
            usingSwamp = true;
            usingDesert = false;
        }
        if ((lastWeatherUsed == "desert"))
        {
            usingOrchard = false;
            usingCliff = false;
            usingCave = false;
            usingSnow = false;
            usingSwamp = false;
            usingDesert = true;
        }
    }
    
    public virtual IEnumerator startWeather()
    {
        float windChance;
        float thunderChance;
        // The int overload excludes the maximum, so the wait is a whole number of seconds from 120
        // to 179.
        yield return new WaitForSeconds(UnityEngine.Random.Range(120, 180));
        usingWeather = true;
        // A roll below 30 gives wind about 30% of the time, and a roll below 50 gives thunder half
        // the time.
        windChance = UnityEngine.Random.Range(0f, 100f);
        thunderChance = UnityEngine.Random.Range(0f, 100f);
        if ((!(windChance >= 30f)))
        {
            useWind = true;
        }
        else
        {
            useWind = false;
        }
        if ((!(thunderChance >= 50f)))
        {
            useThunder = true;
        }
        else
        {
            useThunder = false;
        }
        initiateParticles();
    }

    public virtual void forceStartWeather()
    {
        float windChance;
        float thunderChance;
        // Mirrors startWeather without the delay, so a change to the odds belongs in both.
        usingWeather = true;
        windChance = UnityEngine.Random.Range(0f, 100f);
        thunderChance = UnityEngine.Random.Range(0f, 100f);
        if ((!(windChance >= 30f)))
        {
            useWind = true;
        }
        else
        {
            useWind = false;
        }
        if ((!(thunderChance >= 50f)))
        {
            useThunder = true;
        }
        else
        {
            useThunder = false;
        }
        initiateParticles();
    }
    
    public virtual void initiateParticles()
    {
        // Dispatches to the recorded region. The called method re-saves the same region, so the
        // flag set stays the same and no later branch also fires.
        if (usingOrchard)
        {
            useOrchardWeather();
        }
        if (usingCliff)
        {
            useCliffWeather();
        }
        if (usingCave)
        {
            useCaveWeather();
        }
        if (usingSnow)
        {
            useSnowWeather();
        }
        if (usingSwamp)
        {
            useSwampWeather();
        }
        if (usingDesert)
        {
            useDesertWeather();
        }
    }

    public virtual IEnumerator stopWeather()
    {
        // Waits 60 to 89 whole seconds, then clears the weather flags and stops all four emitters;
        // the region stays recorded.
        yield return new WaitForSeconds(UnityEngine.Random.Range(60, 90));
        usingWeather = false;
        useWind = false;
        useThunder = false;
        rain.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        snow.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        wind.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        thunder.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void useOrchardWeather()
    {
        // Without active weather the region is still saved, so a later start shows the right
        // particles.
        if (usingWeather)
        {
            rain.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
            snow.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
            wind.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
            thunder.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        }
        // Saving after the particle calls and running setSavedWeather again keeps the field, the
        // flags and PlayerPrefs in agreement.
        lastWeatherUsed = "orchard";
        PlayerPrefs.SetString("lastWeatherUsed", "orchard");
        setSavedWeather();
    }

    public virtual void useCliffWeather()
    {
        if (usingWeather)
        {
            rain.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
            snow.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
            // Wind and thunder start only when this session's rolls allowed them; cliff and desert
            // are the only regions that start thunder.
            if (useWind)
            {
                wind.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
            }
            if (useThunder)
            {
                print("thunder should have started");
                thunder.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
            }
        }
        lastWeatherUsed = "cliff";
        PlayerPrefs.SetString("lastWeatherUsed", "cliff");
        setSavedWeather();
    }

    public virtual void useCaveWeather()
    {
        // No usingWeather check, so entering a cave stops all four emitters whether or not weather
        // is active.
        rain.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        snow.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        wind.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        thunder.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        lastWeatherUsed = "cave";
        PlayerPrefs.SetString("lastWeatherUsed", "cave");
        setSavedWeather();
    }

    public virtual void useSnowWeather()
    {
        if (usingWeather)
        {
            rain.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
            snow.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
            wind.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
            thunder.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        }
        lastWeatherUsed = "snow";
        PlayerPrefs.SetString("lastWeatherUsed", "snow");
        setSavedWeather();
    }

    public virtual void useSwampWeather()
    {
        if (usingWeather)
        {
            rain.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
            snow.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
            if (useWind)
            {
                wind.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
            }
            thunder.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        }
        lastWeatherUsed = "swamp";
        PlayerPrefs.SetString("lastWeatherUsed", "swamp");
        setSavedWeather();
    }

    public virtual void useDesertWeather()
    {
        if (usingWeather)
        {
            // Rain is tied to the thunder roll here: without thunder, rain is neither started nor
            // stopped.
            snow.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
            if (useWind)
            {
                print("wind should have started");
                wind.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
            }
            if (useThunder)
            {
                print("should be using thunder");
                rain.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
                thunder.BroadcastMessage("startParticle", SendMessageOptions.DontRequireReceiver);
            }
        }
        lastWeatherUsed = "desert";
        PlayerPrefs.SetString("lastWeatherUsed", "desert");
        setSavedWeather();
    }

    public virtual void wentIndoors()
    {
        // Sends nothing to the thunder object, so a running thunder cycle carries on.
        rain.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        snow.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
        wind.BroadcastMessage("stopParticle", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void wentOutdoors()
    {
        // Same dispatch as initiateParticles, so the region's particles come back under the
        // current rolls.
        if (usingOrchard)
        {
            useOrchardWeather();
        }
        if (usingCliff)
        {
            useCliffWeather();
        }
        if (usingCave)
        {
            useCaveWeather();
        }
        if (usingSnow)
        {
            useSnowWeather();
        }
        if (usingSwamp)
        {
            useSwampWeather();
        }
        if (usingDesert)
        {
            useDesertWeather();
        }
    }
    
    public virtual void Main()
    {
    }
}
