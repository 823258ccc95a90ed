/*
 * Plays or stops this object's particle system on the startParticle and stopParticle messages that
 * weather broadcasts send.
 */
using System;
using UnityEngine;

[Serializable]
public class particleManager : MonoBehaviour
{
    public particleManager()
    {
    }

    public virtual void startParticle()
    {
        particleSystem.Play();
    }

    public virtual void stopParticle()
    {
        particleSystem.Stop();
    }
    
    public virtual void Main()
    {
    }
}
