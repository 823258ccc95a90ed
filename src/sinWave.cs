/*
 * Bobs the object around its starting local height; Sin stays between -1 and 1, so the offset is
 * ±1/distance, e.g. ±0.167 for distance 6, at speed radians per second. invert runs the same wave
 * in opposite phase.
 */
using UnityEngine;

public class sinWave : MonoBehaviour
{
    public float speed = 8.0f;
    public float distance = 6.0f;
    public bool invert;
    private float origY;

    void Start()
    {
        origY = transform.localPosition.y;
    }

    void Update()
    {
        Vector3 pos = transform.localPosition;
        if (invert == false)
        {
            pos.y = origY + Mathf.Sin(speed * Time.time) / distance;
        }
        else
        {
            pos.y = origY + Mathf.Sin(-speed * Time.time) / distance;
        }
        transform.localPosition = pos;
    }
}
