/*
 * A heart sprite hidden at start, shown one second after activateHeart, and on breakHeart stepped
 * through heartTextures at ten frames per second before the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class heartBroken : MonoBehaviour
{
    public Texture[] heartTextures;
    private bool isBroken;
    private float counter;
    private int i;

    void Start()
    {
        renderer.enabled = false;
    }

    void Update()
    {
        if (isBroken == true)
        {
            // counter runs at ten per second and i trails it so each texture shows once, e.g.
            // counter 2.1 with i at 2 shows the third texture and moves i to 3.
            counter += Time.deltaTime * 10;

            if (counter < heartTextures.Length && counter > i)
            {
                renderer.material.mainTexture = heartTextures[i];
                i++;
            }

            if (counter > heartTextures.Length)
            {
                Destroy(gameObject);
            }
        }
    }

    void breakHeart()
    {
        isBroken = true;
    }

    IEnumerator activateHeart()
    {
        yield return new WaitForSeconds(1);
        renderer.enabled = true;
    }
}
