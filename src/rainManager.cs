/*
 * Declares an isRaining flag and empty Start and Update callbacks, so it does nothing at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class rainManager : MonoBehaviour
{
    private bool isRaining;

    public rainManager()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
    
    public virtual void Main()
    {
    }
}
