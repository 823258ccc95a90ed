/*
 * Moves a side-scrolling player character each frame through a CharacterController. It reads
 * keyboard or gamepad input and builds a target velocity `vel`, then blends the horizontal speed
 * from `oldVel` to it with `goTime` as the Lerp factor, while gravity, clamps and item effects
 * shape the vertical speed. Other objects steer it with Unity messages such as died, usedFeather,
 * caughtInWeb or turnToToad, which write the same shared fields, and coroutines for dashes,
 * attacks and short freezes restore those fields after fixed waits. Stats come from PlayerPrefs
 * keys, and control is granted only after Start's 4.25 s wait.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class playerControls : MonoBehaviour
{
    private CharacterController controller;
    public float gravity;
    public float runSpeed;
    public float jumpHeight;
    public AudioClip jumpSound;
    public AudioClip dashSound;
    public AudioClip useItemSound;
    public GameObject dust;
    public GameObject featherParticle;
    public GameObject lotusParticle;
    public GameObject coffeeParticle;
    private GameObject joyOut;
    private GameObject joyIn;
    private GameObject powerButton;
    private GameObject jumpButton;
    /// <summary>
    /// Lerp factor from oldVel.x to vel.x. It grows by transSpeed per second, so with transSpeed 4
    /// a change of direction finishes blending in 0.25 s; setting it to 1 applies the new speed at
    /// once.
    /// </summary>
    private float goTime;
    private float transSpeed;
    private float runCounter;
    /// <summary>
    /// Base horizontal speed from checkDeerStats. Dashes, attacks and water retargeting use it, and
    /// releasing a direction key restores runSpeed from it.
    /// </summary>
    private float origSpeed;
    /// <summary>
    /// Every place that sets a new vel.x also captures the controller's real velocity here, and
    /// usually zeroes goTime, so the blend restarts from the actual current speed.
    /// </summary>
    private Vector3 oldVel;
    private Vector3 vel;
    private bool left;
    private bool right;
    private bool canCeiling;
    private bool canControl;
    private bool isRunning;
    private bool isAttacking;
    private bool dir;
    private bool soundPlaying;
    private bool canSecondJump;
    private bool inQuickSand;
    /// <summary>
    /// Written only by energyAmount and never spent in this class. A dash needs at least 3, and the
    /// small attack or razor needs at least 2.
    /// </summary>
    private float energy;
    private bool onRamp;
    /// <summary>
    /// Power levels read from PlayerPrefs in addPower; any nonzero value unlocks the matching move.
    /// </summary>
    private int dashPower;
    private int jumpPower;
    private int antlerPower;
    private int razorPower;
    private bool usingFeather;
    private float featherCounter;
    private bool usingCoffee;
    private float coffeeCounter;
    private float coffeeSpeed;
    private bool usingLotus;
    private float lotusCounter;
    private bool usingWings;
    private float wingsCounter;
    private bool usingLuck;
    private float luckCounter;
    private bool isInvisible;
    private float invisibleCounter;
    /// <summary>
    /// 1 on land and 3.5 in water or quicksand. It divides horizontal speed, jump height and
    /// gravity.
    /// </summary>
    private float waterSlowdown;
    private bool isDead;
    private bool usingController;
    private RaycastHit hit;
    private bool canTeleport;
    /// <summary>
    /// Time spent airborne; Update resets it on the ground and uses it as the ledge grace window
    /// for jumps.
    /// </summary>
    private float jumpCounter;
    private bool pressedMobileJump;
    private float touchCounter;
    private Vector3 startTouch;
    private Vector3 endTouch;
    private bool usingRazor;
    private bool isToad;
    private bool eagleGrabbed;
    /// <summary>
    /// While set and still rising, gravity is halved, so holding the jump button gives a higher
    /// jump.
    /// </summary>
    private bool holdingJump;
    public playerControls()
    {
        // Defaults only; checkDeerStats overwrites runSpeed, jumpHeight and origSpeed after
        // Start's wait.
        this.gravity = 1.25f;
        this.runSpeed = 14f;
        this.jumpHeight = 24f;
        this.transSpeed = 4f;
        this.canCeiling = true;
        this.dir = true;
        this.energy = 10f;
        this.coffeeSpeed = 1f;
        this.waterSlowdown = 1f;
        this.canTeleport = true;
    }
    
    public virtual System.Collections.IEnumerator Start()
    {
        Input.multiTouchEnabled = true;
        GameObject cam = GameObject.Find("001 - Camera/Gameplay Camera");
        // Hands this transform to the gameplay camera as its follow target.
        cam.SendMessage("getTarget", this.transform, SendMessageOptions.DontRequireReceiver);
        this.origSpeed = this.runSpeed;
        this.controller = ((CharacterController) this.GetComponent(typeof(CharacterController)));
        this.BroadcastMessage("getSpeed", this.runSpeed, SendMessageOptions.DontRequireReceiver);
        // Until getControl runs after this wait, canControl is false, so Update still applies
        // gravity and movement but ignores input.
        yield return new WaitForSeconds(4.25f);
        this.getControl();
        this.transform.tag = "Player";
        // Must run before anything reads origSpeed, because it replaces the value copied from the
        // constructor default.
        this.checkDeerStats();
        this.addPower();
        // Luck and the spikes flag are cleared at the start of every run.
        PlayerPrefs.SetInt("luck", 0);
        PlayerPrefs.SetInt("killedInSpikes", 0);
        this.joyOut = GameObject.Find("GUI/joystickouter");
        this.joyIn = GameObject.Find("GUI/joystickinner");
        this.powerButton = GameObject.Find("GUI/power-mobile");
        this.jumpButton = GameObject.Find("GUI/jump-mobile");
    }
    
    public virtual void Update()
    {
        // When the game is paused, no movement or timers advance and the footstep loop is stopped.
        if (Time.timeScale != 0)
        {
            // Forced every frame while a toad, so a key release that restores runSpeed from
            // origSpeed has no lasting effect.
            if (this.isToad)
                this.runSpeed = 10;
            // The footstep loop plays only when grounded and within 1 unit of full speed in either
            // direction; with runSpeed 14, that means |vx| above 13.
            if ((this.controller.velocity.x > (this.runSpeed - 1) && this.controller.isGrounded || this.controller.velocity.x < (-this.runSpeed + 1) && this.controller.isGrounded))
            {
                if (!this.audio.isPlaying)
                    this.audio.Play();
            }
            else
                if (this.audio.isPlaying)
                    this.audio.Pause();
            Vector3 position;
            // The ray has no length limit, so this fires only when nothing at all lies below. The
            // character is then nudged 0.1 right and 0.25 up each frame until a hit returns.
            if (!Physics.Raycast(this.transform.position, -this.transform.up, out this.hit))
            {
                position = this.transform.position;
                position.x = this.transform.position.x + 0.1f;
                this.transform.position = position;
                position = this.transform.position;
                position.y = this.transform.position.y + 0.25f;
                this.transform.position = position;
            }
            // Pins depth to 0.5 so movement stays on the 2D play plane.
            position = this.transform.position;
            position.z = 0.5f;
            this.transform.position = position;
            // Each timed effect counts up from 0 in real game time and ends past its limit:
            // feather 20 s, moonflower 60 s, lotus 20 s, coffee 20 s, luck 30 s, wings 20 s.
            if (this.usingFeather)
            {
                this.featherCounter += Time.deltaTime;
                if (this.featherCounter > 20)
                {
                    this.usingFeather = false;
                    this.featherParticle.particleSystem.Stop();
                }
            }
            if (this.isInvisible)
            {
                this.invisibleCounter += Time.deltaTime;
                if (this.invisibleCounter > 60)
                {
                    this.isInvisible = false;
                    this.BroadcastMessage("removeMoonflower", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (this.usingLotus)
            {
                this.lotusCounter += Time.deltaTime;
                if (this.lotusCounter > 20)
                {
                    this.usingLotus = false;
                    this.lotusParticle.particleSystem.Stop();
                }
            }
            if (this.usingCoffee)
            {
                this.coffeeCounter += Time.deltaTime;
                // On coffee expiry the speed is retargeted from runSpeed without the 1.5
                // multiplier. It is not divided by waterSlowdown here, and goTime 0 makes the
                // slowdown blend in.
                if (this.coffeeCounter > 20)
                {
                    this.usingCoffee = false;
                    this.coffeeSpeed = 1f;
                    if (this.left)
                    {
                        this.oldVel = this.controller.velocity;
                        this.vel = new Vector3(-this.runSpeed, this.vel.y, 0);
                    }
                    if (this.right)
                    {
                        this.oldVel = this.controller.velocity;
                        this.vel = new Vector3(this.runSpeed, this.vel.y, 0);
                    }
                    if (!this.left && !this.right)
                    {
                        this.oldVel = this.controller.velocity;
                        this.vel = new Vector3(0, this.vel.y, 0);
                    }
                    this.goTime = 0;
                    this.coffeeParticle.particleSystem.Stop();
                }
            }
            if (this.usingLuck)
            {
                this.luckCounter += Time.deltaTime;
                // While luck is active the shared "luck" key holds 3; on expiry it is set back to
                // 0.
                if (this.luckCounter > 30)
                {
                    this.usingLuck = false;
                    PlayerPrefs.SetInt("luck", 0);
                }
            }
            if (this.usingWings)
            {
                this.wingsCounter += Time.deltaTime;
                if (this.wingsCounter > 20)
                    this.usingWings = false;
            }
            // While an eagle holds the character, gravity and the ground reset are both skipped,
            // so vel.y stays at the 0 set by grabbedByEagle.
            if (!this.eagleGrabbed)
                if (!this.controller.isGrounded)
                {
                    this.jumpCounter += Time.deltaTime;
                    // Downward acceleration is gravity×50 per second, halved while rising with
                    // jump held, and halved again under lotus. Example: gravity 1.25 gives 62.5
                    // u/s², and in water 62.5/3.5 ≈ 17.9.
                    if (this.usingLotus)
                        if (this.holdingJump && this.vel.y > 0)
                            this.vel.y -= this.gravity * 15 / this.waterSlowdown * Time.deltaTime;
                        else
                            this.vel.y -= this.gravity * 30 / this.waterSlowdown * Time.deltaTime;
                    else
                        if (this.holdingJump && this.vel.y > 0)
                            this.vel.y -= this.gravity * 25 / this.waterSlowdown * Time.deltaTime;
                        else
                            this.vel.y -= this.gravity * 50 / this.waterSlowdown * Time.deltaTime;
                    // The clamps run in order and later ones win: terminal speed -50, then -4 in
                    // water or with feather, -10 with wings, and -0.5 in quicksand.
                    if (this.vel.y < -50)
                        this.vel.y = -50;
                    if (this.waterSlowdown != 1 && this.vel.y < -4)
                        this.vel.y = -4;
                    if (this.usingFeather && this.vel.y < -4)
                        this.vel.y = -4;
                    if (this.usingWings && this.vel.y < -10)
                        this.vel.y = -10;
                    if (this.inQuickSand && this.vel.y < -0.5f)
                    {
                        this.oldVel.y = -0.5f;
                        this.vel.y = -0.5f;
                    }
                }
                else
                {
                    // A small constant push keeps the controller pressing into the ground, so
                    // isGrounded keeps reporting contact on the next frame.
                    this.vel.y = -1;
                    this.jumpCounter = 0;
                }
            // Head bump. canCeiling stops the bounce re-triggering for 0.1 s, and a parent (such
            // as a carrying platform) is dropped with a 0.1 nudge down.
            if ((this.controller.collisionFlags & CollisionFlags.Above) != 0)
            {
                if (this.canCeiling)
                {
                    this.canCeiling = false;
                    this.vel.y = -1.25f;
                    this.StartCoroutine_Auto(this.ceilingHit());
                }
                if (this.transform.parent != null)
                {
                    this.transform.parent = null;
                    position = this.transform.position;
                    position.y = this.transform.position.y - 0.1f;
                    this.transform.position = position;
                }
            }
            // The else binds to the canControl check, so with control removed and no attack
            // running, both direction flags are cleared.
            if (!this.isAttacking)
                if (this.canControl)
                {
                    // A new target is set only when the direction changes, so holding the key does
                    // not restart the blend every frame. Example: runSpeed 14 with coffee 1.5
                    // gives -21, and in water 14/3.5 gives -4.
                    if (Input.GetButton("key1left") || Input.GetAxis("p1horizontal") < 0)
                    {
                        if (this.soundPlaying == false && this.controller.isGrounded)
                            this.soundPlaying = true;
                        if (this.left == false)
                        {
                            this.left = true;
                            this.right = false;
                            this.oldVel = this.controller.velocity;
                            this.vel = new Vector3(-this.runSpeed * this.coffeeSpeed / this.waterSlowdown, this.vel.y, 0);
                            this.goTime = 0;
                        }
                    }
                    if (Input.GetButton("key1right") || Input.GetAxis("p1horizontal") > 0)
                    {
                        if (this.soundPlaying == false && this.controller.isGrounded)
                            this.soundPlaying = true;
                        if (this.right == false)
                        {
                            this.left = false;
                            this.right = true;
                            this.oldVel = this.controller.velocity;
                            this.vel = new Vector3(this.runSpeed * this.coffeeSpeed / this.waterSlowdown, this.vel.y, 0);
                            this.goTime = 0;
                        }
                    }
                    // && binds tighter than ||, so this fires on either key release, or on a
                    // centred stick only when the gamepad was in use last frame. It stops the
                    // character and restores runSpeed.
                    if (Input.GetButtonUp("key1left") || Input.GetButtonUp("key1right") || (Input.GetAxis("p1horizontal") == 0) && this.usingController)
                    {
                        this.soundPlaying = false;
                        this.runCounter = 0;
                        this.runSpeed = this.origSpeed;
                        this.isRunning = false;
                        this.left = false;
                        this.right = false;
                        this.oldVel = this.controller.velocity;
                        this.vel = new Vector3(0, this.vel.y, 0);
                        this.goTime = 0;
                    }
                    if (Input.GetButtonDown("key1jump") || Input.GetButtonDown("p1jump"))
                    {
                        this.holdingJump = true;
                        // Wings lift is overwritten if one of the jumps below also fires on the
                        // same press.
                        if (this.usingWings)
                            this.wingsJump();
                        // The air jump needs an armed canSecondJump and jumpPower, while in water
                        // every press is a jump. On the ground both blocks can run in one press,
                        // and the ground block then re-arms canSecondJump.
                        if (this.canSecondJump && this.jumpPower != 0 || this.waterSlowdown != 1)
                        {
                            this.jump();
                            this.canSecondJump = false;
                            this.BroadcastMessage("resetJump");
                        }
                        // The 0.15 s allowance lets a jump still count as a ground jump shortly
                        // after walking off a ledge; a ground jump uses it up. Toads never get a
                        // second jump.
                        if (this.controller.isGrounded || this.jumpCounter < 0.15f)
                        {
                            this.jump();
                            this.jumpCounter = 0.15f;
                            if (!this.isToad)
                                this.canSecondJump = true;
                        }
                    }
                    if (Input.GetButtonUp("key1jump") || Input.GetButtonUp("p1jump"))
                        this.holdingJump = false;
                    // Moving: a dash needs dashPower and energy 3, otherwise a grounded small
                    // attack needs energy 2 and no dashPower. Standing still in the air: the razor
                    // needs razorPower and energy 2. Toads get none of these.
                    if (Input.GetButtonDown("key1skill") || Input.GetButtonDown("p1skill"))
                        if (!this.isAttacking && !this.isToad)
                            if (this.left || this.right)
                            {
                                if (!(this.energy < 3) && this.dashPower != 0)
                                {
                                    this.audio.PlayOneShot(this.dashSound);
                                    this.isAttacking = true;
                                    this.StartCoroutine_Auto(this.setDash());
                                }
                                if (!(this.energy < 2) && this.dashPower == 0 && this.controller.isGrounded)
                                {
                                    this.audio.PlayOneShot(this.dashSound);
                                    this.isAttacking = true;
                                    this.StartCoroutine_Auto(this.setSmallAttack());
                                }
                            }
                            else
                                if (!(this.energy < 2) && !this.controller.isGrounded && this.razorPower != 0)
                                {
                                    this.audio.PlayOneShot(this.dashSound);
                                    this.isAttacking = true;
                                    this.StartCoroutine_Auto(this.setRazor());
                                }
                }
                else
                {
                    this.left = false;
                    this.right = false;
                }
            // Mathf.Lerp clamps its factor to 1, so goTime may grow past 1 harmlessly. Only
            // horizontal speed is blended; vertical speed applies directly.
            this.goTime += Time.deltaTime * this.transSpeed;
            this.controller.Move(new Vector3(Mathf.Lerp(this.oldVel.x, this.vel.x, this.goTime) * Time.deltaTime, this.vel.y * Time.deltaTime, 0));
            // Recorded for the release check on the next frame.
            if (Input.GetAxis("p1horizontal") != 0 || Input.GetButtonDown("p1jump"))
                this.usingController = true;
            else
                this.usingController = false;
        }
        else
            this.audio.Stop();
    }
    
    public virtual void fellThroughWorld()
    {
    }
    
    /// <summary>
    /// Lift is jumpHeight/1.65 and ignores waterSlowdown; 17.5 gives about 10.6.
    /// </summary>
    public virtual void wingsJump()
    {
        this.soundPlaying = false;
        this.vel.y = this.jumpHeight / 1.65f;
        this.BroadcastMessage("gotExp", 1, SendMessageOptions.DontRequireReceiver);
        this.audio.PlayOneShot(this.jumpSound);
        UnityEngine.Object.Instantiate(this.dust, this.transform.position - new Vector3(0, 1, 0), Quaternion.Euler(0, 0, 0));
    }
    
    public virtual void jump()
    {
        this.soundPlaying = false;
        // In water the jump shrinks; 17.5/3.5 gives 5. Each jump also broadcasts one experience
        // point and spawns dust one unit below.
        this.vel.y = this.jumpHeight / this.waterSlowdown;
        this.BroadcastMessage("gotExp", 1, SendMessageOptions.DontRequireReceiver);
        this.audio.PlayOneShot(this.jumpSound);
        UnityEngine.Object.Instantiate(this.dust, this.transform.position - new Vector3(0, 1, 0), Quaternion.Euler(0, 0, 0));
    }
    
    public virtual void getControl()
    {
        // Once dead, this can no longer return control.
        if (this.isDead)
            return;
        this.canControl = true;
    }

    public virtual System.Collections.IEnumerator ceilingHit()
    {
        yield return new WaitForSeconds(0.1f);
        this.canCeiling = true;
    }

    public virtual System.Collections.IEnumerator setDash()
    {
        // goTime 1 gives full dash speed immediately. origSpeed 14 gives 14×2.25/0.75 = 42, and in
        // water 14×2.25/(3.5×0.75) = 12.
        this.goTime = 1;
        this.BroadcastMessage("dashed", SendMessageOptions.DontRequireReceiver);
        if (this.left)
        {
            this.oldVel = this.controller.velocity;
            this.vel = new Vector3(-this.origSpeed * 2.25f / (this.waterSlowdown * 0.75f), this.vel.y, 0);
        }
        if (this.right)
        {
            this.oldVel = this.controller.velocity;
            this.vel = new Vector3(this.origSpeed * 2.25f / (this.waterSlowdown * 0.75f), this.vel.y, 0);
        }
        // After 0.2 s the dash stops dead and clears both direction flags, so a held key must
        // register as a new direction before running resumes.
        yield return new WaitForSeconds(0.2f);
        this.isAttacking = false;
        this.goTime = 0;
        this.oldVel = this.controller.velocity;
        this.vel = new Vector3(0, this.vel.y, 0);
        this.left = false;
        this.right = false;
    }

    public virtual System.Collections.IEnumerator setSmallAttack()
    {
        this.goTime = 1;
        this.BroadcastMessage("smallAttack", SendMessageOptions.DontRequireReceiver);
        if (this.left)
        {
            this.oldVel = this.controller.velocity;
            // A forward hop at about 1.73× origSpeed with an upward speed of 8, lasting 0.15 s.
            this.vel = new Vector3(-this.origSpeed * 1.3f / (this.waterSlowdown * 0.75f), 8f, 0);
        }
        if (this.right)
        {
            this.oldVel = this.controller.velocity;
            this.vel = new Vector3(this.origSpeed * 1.3f / (this.waterSlowdown * 0.75f), 8f, 0);
        }
        yield return new WaitForSeconds(0.15f);
        this.isAttacking = false;
        this.goTime = 0;
        this.oldVel = this.controller.velocity;
        this.vel = new Vector3(0, this.vel.y, 0);
        this.left = false;
        this.right = false;
    }

    public virtual System.Collections.IEnumerator setRazor()
    {
        this.usingRazor = true;
        this.goTime = 1;
        this.BroadcastMessage("razorHoof", SendMessageOptions.DontRequireReceiver);
        this.oldVel = this.controller.velocity;
        // A straight downward strike at 2.25× origSpeed that ignores waterSlowdown. usingRazor
        // marks hits from it for the extra razorHit message.
        this.vel = new Vector3(0, -this.origSpeed * 2.25f, 0);
        yield return new WaitForSeconds(0.2f);
        this.usingRazor = false;
        this.isAttacking = false;
        this.goTime = 0;
        this.oldVel = this.controller.velocity;
        this.vel = new Vector3(0, this.vel.y, 0);
        this.left = false;
        this.right = false;
    }
    
    public virtual void OnTriggerStay(Collider other)
    {
        // This runs on every physics step of the overlap, so an attack can deliver gotHit several
        // times while it lasts.
        if (other.tag == "Enemy" || other.tag == "Friendly" || other.tag == "triggerobject")
            if (this.isAttacking)
            {
                int damage;
                damage = default(int);
                // Damage is 1, or 3 with any antler power.
                if (this.antlerPower == 0)
                    damage = 1;
                else
                    damage = 3;
                other.BroadcastMessage("gotHit", damage, SendMessageOptions.DontRequireReceiver);
                if (this.usingRazor)
                    other.BroadcastMessage("razorHit", damage, SendMessageOptions.DontRequireReceiver);
                // The hit side comes from the character's own horizontal velocity, not from
                // positions.
                if (this.controller.velocity.x > 0 == true)
                    other.BroadcastMessage("hitFromRight", SendMessageOptions.DontRequireReceiver);
                else
                    other.BroadcastMessage("hitFromLeft", SendMessageOptions.DontRequireReceiver);
                // Hitting anything except the two ghost clones cancels forward motion. goTime 0.5
                // starts the stop already halfway blended.
                if (other.name != "Ghost1(Clone)" && other.name != "Ghost2(Clone)")
                {
                    this.vel = new Vector3(0, this.vel.y, 0);
                    this.oldVel = this.controller.velocity;
                    this.goTime = 0.5f;
                }
                GameObject cam = GameObject.Find("001 - Camera/Gameplay Camera");
                cam.SendMessage("startShaking", 0.25f, SendMessageOptions.DontRequireReceiver);
            }
        if (other.tag == "Ramp")
            if (this.controller.isGrounded)
                this.onRamp = true;
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.name == "underwater")
        {
            this.waterSlowdown = 3.5f;
            // Entering water scales vertical speed by 0.125 (a fall at -40 becomes -5), and
            // leaving multiplies it by 3.5, so the two are not inverses.
            this.vel.y = this.vel.y * 0.125f;
            this.checkWaterSpeed();
        }
        if (other.tag == "quicksand")
        {
            MonoBehaviour.print("hit quicksand");
            this.waterSlowdown = 3.5f;
            this.vel.y = this.vel.y * 0.125f;
            this.checkWaterSpeed();
            this.inQuickSand = true;
        }
        if (other.tag == "bouncy")
            if (!(this.transform.position.y <= other.transform.position.y + other.transform.localScale.y / 2))
            {
                this.vel.y = 30;
                this.goTime = 1;
            }
    }
    
    public virtual void OnTriggerExit(Collider other)
    {
        if (other.tag == "Ramp")
            this.onRamp = false;
        if (other.name == "underwater")
        {
            this.waterSlowdown = 1f;
            this.vel.y = this.vel.y * 3.5f;
            this.checkWaterSpeed();
        }
        if (other.tag == "quicksand")
        {
            this.waterSlowdown = 1f;
            this.vel.y = this.vel.y * 3.5f;
            this.checkWaterSpeed();
            this.inQuickSand = false;
        }
    }
    
    public virtual void checkWaterSpeed()
    {
        // Retargets only while a direction is held. It uses origSpeed, so any coffee multiplier is
        // dropped until the next direction change.
        if (this.left)
        {
            this.oldVel = this.controller.velocity;
            this.vel = new Vector3(-this.origSpeed / this.waterSlowdown, this.vel.y, 0);
        }
        if (this.right)
        {
            this.oldVel = this.controller.velocity;
            this.vel = new Vector3(this.origSpeed / this.waterSlowdown, this.vel.y, 0);
        }
    }
    
    public virtual void died()
    {
        // isDead is never cleared in this class. getControl, resumeLife, eatAnimation and growUp
        // check it, but usedDoor, stoppedTalking, breakFromWeb and eagleLetGo do not.
        this.isDead = true;
        this.transform.tag = "invisible";
        this.canControl = false;
        this.oldVel = this.controller.velocity;
        this.vel = new Vector3(0, this.vel.y, 0);
        this.goTime = 0;
    }
    
    public virtual void fakeDeath()
    {
        // Same freeze as died but without isDead or the tag change, so resumeLife can restore
        // control.
        this.canControl = false;
        this.oldVel = this.controller.velocity;
        this.vel = new Vector3(0, this.vel.y, 0);
        this.goTime = 0;
    }
    
    public virtual void resumeLife()
    {
        if (this.isDead)
            return;
        this.canControl = true;
        // Resuming also clears the spikes flag that Start resets.
        PlayerPrefs.SetInt("killedInSpikes", 0);
    }
    
    public virtual void energyAmount(float amount)
    {
        this.energy = amount;
    }

    public virtual System.Collections.IEnumerator eatAnimation()
    {
        // The eating pause happens only on the ground. It freezes vertical speed too, for 0.25 s.
        if (this.controller.isGrounded)
        {
            this.canControl = false;
            this.oldVel = this.controller.velocity;
            this.goTime = 0;
            this.vel = new Vector3(0, 0, 0);
            yield return new WaitForSeconds(0.25f);
            if (!this.isDead)
                this.canControl = true;
        }
    }

    public virtual System.Collections.IEnumerator growUp()
    {
        GameObject cam = GameObject.Find("001 - Camera/Gameplay Camera");
        yield return new WaitForSeconds(1f);
        if (!this.isDead)
            this.canControl = true;
        // Growing up reapplies the stat table, so a new deerType in PlayerPrefs takes effect here.
        this.checkDeerStats();
    }
    
    public virtual void checkDeerStats()
    {
        // A missing key reads as 0, the smallest type. Example: type 3 gives runSpeed 14,
        // jumpHeight 17.5 and powerLimit 4.
        int deerType = PlayerPrefs.GetInt("deerType");
        if (deerType == 0)
        {
            PlayerPrefs.SetInt("powerLimit", 1);
            this.runSpeed = 11;
            this.jumpHeight = 14;
        }
        if (deerType == 1)
        {
            PlayerPrefs.SetInt("powerLimit", 2);
            this.runSpeed = 12.5f;
            this.jumpHeight = 15;
        }
        if (deerType == 2)
        {
            PlayerPrefs.SetInt("powerLimit", 3);
            this.runSpeed = 12.5f;
            this.jumpHeight = 16;
        }
        if (deerType == 3)
        {
            PlayerPrefs.SetInt("powerLimit", 4);
            this.runSpeed = 14;
            this.jumpHeight = 17.5f;
        }
        if (deerType == 4)
        {
            PlayerPrefs.SetInt("powerLimit", 5);
            this.runSpeed = 15;
            this.jumpHeight = 19;
        }
        if (deerType == 5)
        {
            PlayerPrefs.SetInt("powerLimit", 5);
            this.runSpeed = 16;
            this.jumpHeight = 20.5f;
        }
        // A deerType outside 0–5 leaves runSpeed and jumpHeight as they were but still copies
        // runSpeed into origSpeed and broadcasts the type.
        this.origSpeed = this.runSpeed;
        this.BroadcastMessage("getScale", deerType, SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual void addPower()
    {
        this.dashPower = PlayerPrefs.GetInt("dashPower");
        this.jumpPower = PlayerPrefs.GetInt("jumpPower");
        this.razorPower = PlayerPrefs.GetInt("razorPower");
        this.antlerPower = PlayerPrefs.GetInt("antlerPower");
    }
    
    public virtual void usedFeather()
    {
        this.usingFeather = true;
        this.featherCounter = 0;
        this.featherParticle.particleSystem.Play();
        this.audio.PlayOneShot(this.useItemSound);
    }
    
    public virtual void usedCoffeebean()
    {
        this.usingCoffee = true;
        this.coffeeSpeed = 1.5f;
        this.coffeeCounter = 0;
        this.coffeeParticle.particleSystem.Play();
        if (this.left)
        {
            this.oldVel = this.controller.velocity;
            // The speed is boosted only if the character is actually moving; runSpeed 14 becomes
            // 21, not divided by waterSlowdown. goTime 0 blends it in.
            if (this.controller.velocity.x != 0)
            {
                MonoBehaviour.print("did left");
                this.vel = new Vector3(-this.runSpeed * this.coffeeSpeed, this.vel.y, 0);
            }
        }
        if (this.right)
        {
            this.oldVel = this.controller.velocity;
            if (this.controller.velocity.x != 0)
            {
                MonoBehaviour.print("did right");
                this.vel = new Vector3(this.runSpeed * this.coffeeSpeed, this.vel.y, 0);
            }
        }
        this.goTime = 0;
        this.audio.PlayOneShot(this.useItemSound);
    }

    public virtual System.Collections.IEnumerator usedDoor()
    {
        this.canControl = false;
        this.vel = new Vector3(0, 0, 0);
        this.oldVel = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(0.5f);
        // Control returns after 0.5 s without checking isDead.
        this.canControl = true;
    }
    
    public virtual void usedLotus()
    {
        this.usingLotus = true;
        this.lotusCounter = 0;
        this.lotusParticle.particleSystem.Play();
        this.audio.PlayOneShot(this.useItemSound);
    }
    
    public virtual void usedLuck()
    {
        this.usingLuck = true;
        this.luckCounter = 0;
        // 3 is the value the luck key holds while the effect lasts; Update resets it to 0 after 30
        // s.
        PlayerPrefs.SetInt("luck", 3);
    }
    
    public virtual void usedWings()
    {
        this.usingWings = true;
        this.wingsCounter = 0;
    }
    
    public virtual void startedTalking()
    {
        this.canControl = false;
        this.vel = new Vector3(0, 0, 0);
        this.oldVel = new Vector3(0, 0, 0);
    }
    
    public virtual void stoppedTalking()
    {
        this.canControl = true;
    }

    public virtual System.Collections.IEnumerator turnToToad()
    {
        // The guard ignores a second transformation while one is running. The 10 s form has
        // runSpeed 10, jumpHeight 16 and an upward hop of 12.
        if (!this.isToad)
        {
            this.isToad = true;
            this.runSpeed = 10;
            this.jumpHeight = 16;
            this.vel.y = 12;
            GameObject gui = GameObject.Find("GUI");
            gui.BroadcastMessage("playerIsToad", SendMessageOptions.DontRequireReceiver);
            this.BroadcastMessage("useToadTextures", SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(10f);
            // checkDeerStats restores the normal stats before isToad clears, then any held
            // direction is retargeted at the restored speed.
            this.checkDeerStats();
            this.isToad = false;
            if (this.left)
            {
                this.oldVel = this.controller.velocity;
                this.vel = new Vector3(-this.runSpeed, this.vel.y, 0);
            }
            if (this.right)
            {
                this.oldVel = this.controller.velocity;
                this.vel = new Vector3(this.runSpeed, this.vel.y, 0);
            }
        }
    }
    
    public virtual void caughtInWeb()
    {
        this.canControl = false;
        this.vel = new Vector3(0, 0, 0);
        this.oldVel = new Vector3(0, 0, 0);
    }
    
    public virtual void breakFromWeb()
    {
        this.canControl = true;
    }
    
    public virtual void grabbedByEagle()
    {
        this.canControl = false;
        this.vel = new Vector3(0, 0, 0);
        this.oldVel = new Vector3(0, 0, 0);
        // Besides freezing input, this flag makes Update skip gravity until eagleLetGo.
        this.eagleGrabbed = true;
    }
    
    public virtual void eagleLetGo()
    {
        this.canControl = true;
        this.eagleGrabbed = false;
    }
    
    public virtual void usedMoonflower()
    {
        this.isInvisible = true;
        // Starts the 60 s invisibility timer in Update; its end broadcasts removeMoonflower.
        this.invisibleCounter = 0;
    }
    
    public virtual void Main()
    {
    }
}
