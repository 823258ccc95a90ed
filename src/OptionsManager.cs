/*
 * Runs a controller- and keyboard-driven options screen with seven checkbox rows for graphics
 * effects, a volume slider row and a back row, chosen by an index from 1 to 9. Start loads each
 * setting from PlayerPrefs after forcing some effects off at quality levels 0 to 2, draws the
 * checkboxes, then hides the screen. turnOnOptions shows it, and Update reads input only while it
 * is shown. Moving the index calls updatePos to recolour rows, confirming a checkbox row calls
 * updateCheckbox to flip and save it, and the back row hides the screen and broadcasts turnOnMenu.
 * Slider moves are saved and broadcast to cam as updateVolume.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class optionsManager : MonoBehaviour
{
    public GUIText shadows;
    public GUITexture shadowBox;
    public GUIText dof;
    public GUITexture dofBox;
    public GUIText bloom;
    public GUITexture bloomBox;
    public GUIText sunshafts;
    public GUITexture sunshaftsBox;
    public GUIText contrast;
    public GUITexture contrastBox;
    public GUIText vignette;
    public GUITexture vignetteBox;
    public GUIText grain;
    public GUITexture grainBox;
    public GUIText volumeText;
    public GUITexture volumeBg;
    public GUITexture volumeSlider;
    public GUITexture back;
    /// <summary>
    /// Root of the updateEffects and updateVolume broadcasts; DontRequireReceiver means nothing
    /// fails if no component under it handles them.
    /// </summary>
    public GameObject cam;
    /// <summary>
    /// checkOn is shown when a setting's value is 0 and checkOff when it is 1.
    /// </summary>
    public Texture checkOff;
    public Texture checkOn;
    /// <summary>
    /// Receives turnOnMenu after the back row is confirmed.
    /// </summary>
    public GameObject menu;
    /// <summary>
    /// Each effect field mirrors the PlayerPrefs key of the same name: 0 means enabled and shows
    /// checkOn, 1 means disabled. A missing key reads as 0, so effects start enabled.
    /// </summary>
    private int shadowSet;
    private int dofSet;
    private int bloomSet;
    private int sunshaftSet;
    private int contrastSet;
    private int vignetteSet;
    private int grainSet;
    private float volumeSet;
    /// <summary>
    /// Selected row: 1 to 7 are the checkbox rows in the order shadows, dof, bloom, sunshafts,
    /// contrast, vignette, grain; 8 is the volume slider and 9 the back row.
    /// </summary>
    private int controllerPos;
    /// <summary>
    /// Edge flags for the analog axes. Each is cleared when its direction fires and set again only
    /// when the axis returns past zero, so a held stick moves one step rather than one per frame.
    /// </summary>
    private bool canMoveDown;
    private bool canMoveUp;
    private bool canMoveLeft;
    private bool canMoveRight;
    /// <summary>
    /// While false, Update ignores all input. turnOnOptions sets it and turnOffOptions clears it.
    /// </summary>
    private bool usingOptions;
    /// <summary>
    /// Last slider x that was saved and broadcast, compared each frame to detect a change.
    /// </summary>
    private float lastVolumePos;
    private float volumePos;
    /// <summary>
    /// False at quality levels 0 and 1. The shadow row can then still be selected, but it cannot be
    /// toggled and is drawn in grey.
    /// </summary>
    private bool canShadow;

    public optionsManager()
    {
        // The movement flags start armed so the first stick push registers.
        controllerPos = 1;
        canMoveDown = true;
        canMoveUp = true;
        canMoveLeft = true;
        canMoveRight = true;
        usingOptions = true;
        canShadow = true;
    }

    public virtual void Start()
    {
        // Quality levels 0 to 2 overwrite the saved choices with 1 (disabled) on each Start, so
        // toggles made at these levels last only until the next Start. Level 0 forces all six
        // effect keys off, level 1 four of them, level 2 only dof and sunshafts, and levels above
        // 2 leave every key as saved.
        int qualityLevel = QualitySettings.GetQualityLevel();
        if (qualityLevel == 0)
        {
            PlayerPrefs.SetInt("dofSet", 1);
            PlayerPrefs.SetInt("bloomSet", 1);
            PlayerPrefs.SetInt("sunshaftSet", 1);
            PlayerPrefs.SetInt("contrastSet", 1);
            PlayerPrefs.SetInt("vignetteSet", 1);
            PlayerPrefs.SetInt("grainSet", 1);
            canShadow = false;
        }
        if (qualityLevel == 1)
        {
            PlayerPrefs.SetInt("dofSet", 1);
            PlayerPrefs.SetInt("bloomSet", 1);
            PlayerPrefs.SetInt("sunshaftSet", 1);
            PlayerPrefs.SetInt("contrastSet", 1);
            canShadow = false;
        }
        if (qualityLevel == 2)
        {
            PlayerPrefs.SetInt("dofSet", 1);
            PlayerPrefs.SetInt("sunshaftSet", 1);
        }

        // Read after the forcing above so the fields pick up the overwritten values. shadowSet is
        // never forced and keeps its saved value even when canShadow is false.
        shadowSet = PlayerPrefs.GetInt("shadowSet");
        dofSet = PlayerPrefs.GetInt("dofSet");
        bloomSet = PlayerPrefs.GetInt("bloomSet");
        sunshaftSet = PlayerPrefs.GetInt("sunshaftSet");
        contrastSet = PlayerPrefs.GetInt("contrastSet");
        vignetteSet = PlayerPrefs.GetInt("vignetteSet");
        grainSet = PlayerPrefs.GetInt("grainSet");

        // Unless firstTimeLoaded is 1, volume is reset to 0.225, the right end of the slider
        // range, and saved.
        if (PlayerPrefs.GetInt("firstTimeLoaded") == 1)
        {
            volumeSet = PlayerPrefs.GetFloat("volumeSet");
        }
        else
        {
            PlayerPrefs.SetFloat("volumeSet", 0.225f);
            volumeSet = PlayerPrefs.GetFloat("volumeSet");
        }

        // The saved volume is used directly as the slider's local x. lastVolumePos is synced to it
        // so Update does not treat the restored position as a change and rebroadcast it.
        Vector3 sliderPos = volumeSlider.transform.localPosition;
        sliderPos.x = volumeSet;
        volumeSlider.transform.localPosition = sliderPos;
        lastVolumePos = volumeSlider.transform.localPosition.x;
        // Textures are set while the screen is hidden; it starts off and needs turnOnOptions
        // before it reacts to input.
        this.initialOptionsUpdate();
        this.turnOffOptions();
    }

    public virtual void Update()
    {
        if (usingOptions)
        {
            // A positive vertical axis moves the selection down the list (index up), capped at 9.
            // canMoveDown stays false until the axis returns to zero or below, so one push gives
            // one step.
            if ((Input.GetAxis("p1vertical") > 0) && canMoveDown)
            {
                canMoveDown = false;
                if (controllerPos < 9)
                {
                    controllerPos++;
                    this.updatePos();
                }
            }
            if ((Input.GetAxis("p1vertical") <= 0))
                canMoveDown = true;

            // A negative axis moves up, floored at 1, with the same re-arm rule.
            if ((Input.GetAxis("p1vertical") < 0) && canMoveUp)
            {
                canMoveUp = false;
                if (controllerPos > 1)
                {
                    controllerPos--;
                    this.updatePos();
                }
            }
            if ((Input.GetAxis("p1vertical") >= 0))
                canMoveUp = true;

            // GetButtonDown already fires once per press, so the keys need no edge flags.
            if (Input.GetButtonDown("key1down") && (controllerPos < 9))
            {
                controllerPos++;
                this.updatePos();
            }
            if (Input.GetButtonDown("key1jump") && controllerPos > 1)
            {
                controllerPos--;
                this.updatePos();
            }

            // Confirm acts on release. Rows 1 to 7 toggle, row 9 starts backToMenu, and row 8 has
            // no confirm action.
            if ((Input.GetButtonUp("p1jump") || Input.GetButtonUp("key1skill")))
            {
                if ((controllerPos >= 1) && (controllerPos <= 7))
                    updateCheckbox(controllerPos);
                if (controllerPos == 9)
                    StartCoroutine_Auto(this.backToMenu());
            }

            // Left and right move the slider only when row 8 is selected, in steps of 0.045, so
            // the full range of 0.45 takes ten steps.
            if (Input.GetButtonDown("key1left") && (controllerPos == 8))
            {
                Vector3 sliderPos = volumeSlider.transform.localPosition;
                sliderPos.x = volumeSlider.transform.localPosition.x - 0.045f;
                volumeSlider.transform.localPosition = sliderPos;
            }
            if (Input.GetButtonDown("key1right") && (controllerPos == 8))
            {
                Vector3 sliderPos = volumeSlider.transform.localPosition;
                sliderPos.x = volumeSlider.transform.localPosition.x + 0.045f;
                volumeSlider.transform.localPosition = sliderPos;
            }
            // Stick version of the same step, limited to one step per push by canMoveLeft and
            // canMoveRight.
            if ((Input.GetAxis("p1horizontal") < 0) && canMoveLeft)
            {
                canMoveLeft = false;
                if (controllerPos == 8)
                {
                    Vector3 sliderPos = volumeSlider.transform.localPosition;
                    sliderPos.x = volumeSlider.transform.localPosition.x - 0.045f;
                    volumeSlider.transform.localPosition = sliderPos;
                }
            }
            if ((Input.GetAxis("p1horizontal") >= 0))
                canMoveLeft = true;

            if ((Input.GetAxis("p1horizontal") > 0) && canMoveRight)
            {
                canMoveRight = false;
                if (controllerPos == 8)
                {
                    Vector3 sliderPos = volumeSlider.transform.localPosition;
                    sliderPos.x = volumeSlider.transform.localPosition.x + 0.045f;
                    volumeSlider.transform.localPosition = sliderPos;
                }
            }
            if ((Input.GetAxis("p1horizontal") <= 0))
                canMoveRight = true;

            // The clamp runs after all moves in the frame and keeps x in [-0.225, 0.225]. For
            // example, a right step at 0.2 gives 0.245, which is pulled back to 0.225.
            if ((volumeSlider.transform.localPosition.x > 0.225f))
            {
                Vector3 sliderPos = volumeSlider.transform.localPosition;
                sliderPos.x = 0.225f;
                volumeSlider.transform.localPosition = sliderPos;
            }
            if ((volumeSlider.transform.localPosition.x < -0.225f))
            {
                Vector3 sliderPos = volumeSlider.transform.localPosition;
                sliderPos.x = -0.225f;
                volumeSlider.transform.localPosition = sliderPos;
            }

            // Only a changed position is saved and broadcast, so a step that is clamped back to
            // the old value sends nothing. The raw x, from -0.225 to 0.225, is the value passed to
            // updateVolume.
            volumePos = volumeSlider.transform.localPosition.x;
            if (volumePos != lastVolumePos)
            {
                PlayerPrefs.SetFloat("volumeSet", volumePos);
                lastVolumePos = volumePos;
                cam.BroadcastMessage("updateVolume", volumePos, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Sets each checkbox texture from its field: 0 shows checkOn and anything else shows checkOff.
    /// When canShadow is false, the shadow box texture is left as it is.
    /// </summary>
    public virtual void initialOptionsUpdate()
    {
        if (canShadow)
        {
            if (shadowSet == 0)
                shadowBox.texture = checkOn;
            else
                shadowBox.texture = checkOff;
        }

        if (dofSet == 0)
            dofBox.texture = checkOn;
        else
            dofBox.texture = checkOff;

        if (bloomSet == 0)
            bloomBox.texture = checkOn;
        else
            bloomBox.texture = checkOff;

        if (sunshaftSet == 0)
            sunshaftsBox.texture = checkOn;
        else
            sunshaftsBox.texture = checkOff;

        if (contrastSet == 0)
            contrastBox.texture = checkOn;
        else
            contrastBox.texture = checkOff;

        if (vignetteSet == 0)
            vignetteBox.texture = checkOn;
        else
            vignetteBox.texture = checkOff;

        if (grainSet == 0)
            grainBox.texture = checkOn;
        else
            grainBox.texture = checkOff;
    }

    /// <summary>
    /// Waits 0.05 s, then hides this screen and asks the menu objects to turn on. The menu is
    /// therefore enabled shortly after the release that confirmed the back row, not in the same
    /// frame.
    /// </summary>
    public virtual IEnumerator backToMenu()
    {
        yield return new WaitForSeconds(0.05f);
        this.turnOffOptions();
        menu.BroadcastMessage("turnOnMenu", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Shows every element, including this object's own guiTexture, and resets the selection to row
    /// 1. Row 1 is coloured as selected and all other rows get the dim colours that updatePos uses.
    /// </summary>
    public virtual void turnOnOptions()
    {
        usingOptions = true;
        controllerPos = 1;
        if (canShadow)
        {
            shadows.guiText.color = new Vector4(1f, 1f, 1f, 1f);
            shadowBox.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        }
        else
        {
            shadows.guiText.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
            shadowBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.25f);
        }
        dof.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        dofBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        bloom.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        bloomBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        sunshafts.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        sunshaftsBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        contrast.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        contrastBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        vignette.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        vignetteBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        grain.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        grainBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        volumeText.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        volumeBg.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        volumeSlider.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        back.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        guiTexture.enabled = true;
        shadows.enabled = true;
        shadowBox.enabled = true;
        dof.enabled = true;
        dofBox.enabled = true;
        bloom.enabled = true;
        bloomBox.enabled = true;
        sunshafts.enabled = true;
        sunshaftsBox.enabled = true;
        contrast.enabled = true;
        contrastBox.enabled = true;
        vignette.enabled = true;
        vignetteBox.enabled = true;
        grain.enabled = true;
        grainBox.enabled = true;
        volumeText.enabled = true;
        volumeBg.enabled = true;
        volumeSlider.enabled = true;
        back.enabled = true;
    }

    /// <summary>
    /// Hides every element and this object's guiTexture, clears usingOptions so Update stops
    /// reading input, and resets the selection to row 1.
    /// </summary>
    public virtual void turnOffOptions()
    {
        usingOptions = false;
        controllerPos = 1;
        guiTexture.enabled = false;
        shadows.enabled = false;
        shadowBox.enabled = false;
        dof.enabled = false;
        dofBox.enabled = false;
        bloom.enabled = false;
        bloomBox.enabled = false;
        sunshafts.enabled = false;
        sunshaftsBox.enabled = false;
        contrast.enabled = false;
        contrastBox.enabled = false;
        vignette.enabled = false;
        vignetteBox.enabled = false;
        grain.enabled = false;
        grainBox.enabled = false;
        volumeText.enabled = false;
        volumeBg.enabled = false;
        volumeSlider.enabled = false;
        back.enabled = false;
    }

    /// <summary>
    /// Sets every row to the dim colour, then brightens only the row at controllerPos, so it must
    /// be called after each change to controllerPos. Dim text is grey at alpha 0.5 and dim boxes
    /// are at alpha 0.125; selected text is opaque white and its box grey at alpha 0.5. Row 8 also
    /// lifts the slider's alpha to 0.5, and row 9 colours only the back texture.
    /// </summary>
    public virtual void updatePos()
    {
        shadows.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        shadowBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        dof.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        dofBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        bloom.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        bloomBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        sunshafts.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        sunshaftsBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        contrast.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        contrastBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        vignette.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        vignetteBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        grain.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        grainBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        volumeText.guiText.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        volumeBg.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        volumeSlider.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        back.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.125f);
        if (controllerPos == 1)
        {
            // A shadow row that cannot be toggled still shows as selected, but in mid-grey rather
            // than white.
            if (canShadow)
            {
                shadows.guiText.color = new Vector4(1f, 1f, 1f, 1f);
                shadowBox.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
            }
            else
            {
                shadows.guiText.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
                shadowBox.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.25f);
            }
        }
        if (controllerPos == 2)
        {
            dof.guiText.color = new Vector4(1f, 1f, 1f, 1f);
            dofBox.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        }
        if (controllerPos == 3)
        {
            bloom.guiText.color = new Vector4(1f, 1f, 1f, 1f);
            bloomBox.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        }
        if (controllerPos == 4)
        {
            sunshafts.guiText.color = new Vector4(1f, 1f, 1f, 1f);
            sunshaftsBox.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        }
        if (controllerPos == 5)
        {
            contrast.guiText.color = new Vector4(1f, 1f, 1f, 1f);
            contrastBox.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        }
        if (controllerPos == 6)
        {
            vignette.guiText.color = new Vector4(1f, 1f, 1f, 1f);
            vignetteBox.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        }
        if (controllerPos == 7)
        {
            grain.guiText.color = new Vector4(1f, 1f, 1f, 1f);
            grainBox.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        }
        if (controllerPos == 8)
        {
            volumeText.guiText.color = new Vector4(1f, 1f, 1f, 1f);
            volumeBg.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
            volumeSlider.guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
        }
        if (controllerPos == 9)
            back.guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Flips the setting at pos between 0 and 1, swaps its texture to match and writes it to
    /// PlayerPrefs under the field's name. pos 1 does nothing when canShadow is false, and values
    /// outside 1 to 7 change nothing.
    /// </summary>
    public virtual void updateCheckbox(int pos)
    {
        if (canShadow)
        {
            if (pos == 1)
            {
                if (shadowSet == 0)
                {
                    shadowSet = 1;
                    shadowBox.texture = checkOff;
                }
                else
                {
                    shadowSet = 0;
                    shadowBox.texture = checkOn;
                }
                PlayerPrefs.SetInt("shadowSet", shadowSet);
            }
        }
        if (pos == 2)
        {
            if (dofSet == 0)
            {
                dofSet = 1;
                dofBox.texture = checkOff;
            }
            else
            {
                dofSet = 0;
                dofBox.texture = checkOn;
            }
            PlayerPrefs.SetInt("dofSet", dofSet);
        }
        if (pos == 3)
        {
            if (bloomSet == 0)
            {
                bloomSet = 1;
                bloomBox.texture = checkOff;
            }
            else
            {
                bloomSet = 0;
                bloomBox.texture = checkOn;
            }
            PlayerPrefs.SetInt("bloomSet", bloomSet);
        }
        if (pos == 4)
        {
            if (sunshaftSet == 0)
            {
                sunshaftSet = 1;
                sunshaftsBox.texture = checkOff;
            }
            else
            {
                sunshaftSet = 0;
                sunshaftsBox.texture = checkOn;
            }
            PlayerPrefs.SetInt("sunshaftSet", sunshaftSet);
        }
        if (pos == 5)
        {
            if (contrastSet == 0)
            {
                contrastSet = 1;
                contrastBox.texture = checkOff;
            }
            else
            {
                contrastSet = 0;
                contrastBox.texture = checkOn;
            }
            PlayerPrefs.SetInt("contrastSet", contrastSet);
        }
        if (pos == 6)
        {
            if (vignetteSet == 0)
            {
                vignetteSet = 1;
                vignetteBox.texture = checkOff;
            }
            else
            {
                vignetteSet = 0;
                vignetteBox.texture = checkOn;
            }
            PlayerPrefs.SetInt("vignetteSet", vignetteSet);
        }
        if (pos == 7)
        {
            if (grainSet == 0)
            {
                grainSet = 1;
                grainBox.texture = checkOff;
            }
            else
            {
                grainSet = 0;
                grainBox.texture = checkOn;
            }
            PlayerPrefs.SetInt("grainSet", grainSet);
        }

        // Sent after every call, even when no setting changed; the message carries no value.
        cam.BroadcastMessage("updateEffects", SendMessageOptions.DontRequireReceiver);
    }
}
