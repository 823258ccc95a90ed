/*
 * A clickable pause-menu button. It tracks mouse hover, darkens while pressed over it, and on
 * release over it sends each message whose flag is set up the hierarchy.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class pauseButtons : MonoBehaviour
{
    public bool isResume;
    public bool isMenu;
    public bool isQuit;

    private bool over;

    #region Unity lifecycle

    public virtual void OnMouseEnter()
    {
        over = true;
    }

    public virtual void OnMouseExit()
    {
        over = false;
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0) && over)
            guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        // Any left-button release restores the normal colour, but only a release while the pointer
        // is still over the button triggers an action. If several flags are set, several messages
        // are sent.
        if (Input.GetMouseButtonUp(0))
        {
            guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
            if (over)
            {
                if (isResume)
                    SendMessageUpwards("resumeGame", SendMessageOptions.DontRequireReceiver);
                if (isMenu)
                    SendMessageUpwards("loadMenu", SendMessageOptions.DontRequireReceiver);
                if (isQuit)
                    SendMessageUpwards("quitGame", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    #endregion
}
