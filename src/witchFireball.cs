/*
 * A fireball that grows to full size at 2.2 units of scale per second, about 0.45 s, then launches
 * at the target given by getTarget. It steers toward the target for the first 0.4 s of flight and
 * then flies straight, moved by a CharacterController. It is destroyed with an impact particle
 * when blocked, or when it hits a player or invisible-tagged object, which it sends turnToToad,
 * also telling any returnTo object to resetCounter.
 */
using UnityEngine;

public class witchFireball : MonoBehaviour
{
    public GameObject impactParticle;
    public float speed = 14;
    public AudioClip shotSound;
    private bool shotBall;
    private float homingCounter;
    private float scale;
    private GameObject target;
    private GameObject returnTarget;
    private CharacterController controller;
    private Vector3 dir;

    void Start()
    {
        controller = GetComponent(typeof(CharacterController)) as CharacterController;
    }

    void Update()
    {
        if (scale < 1 && shotBall == false)
        {
            scale += Time.deltaTime * 2.2f;

            if (scale >= 1)
            {
                audio.PlayOneShot(shotSound);
                shotBall = true;
                // Clamped to exactly 1 so the last growth step cannot overshoot.
                scale = 1;

                if (target != null)
                {
                    // At launch it drops its parent, so it no longer moves with the object that
                    // held it.
                    transform.parent = null;
                    dir = (target.transform.position - transform.position).normalized;
                }
            }

            // While parented, dividing by the parent's scale keeps the world size equal to scale,
            // e.g. a parent scale of 2 gives local 0.25 for scale 0.5.
            if (transform.parent != null)
            {
                transform.localScale = new Vector3(scale / transform.parent.transform.localScale.x, scale / transform.parent.transform.localScale.y, scale / transform.parent.transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(scale, scale, scale);
            }
        }

        if (shotBall == true)
        {
            homingCounter += Time.deltaTime;

            // Homing lasts 0.4 s; after that dir stays fixed and the ball flies straight.
            if (homingCounter < 0.4f)
            {
                dir = (target.transform.position - transform.position).normalized;
            }

            controller.Move(dir * Time.deltaTime * speed);

            // Destroyed once blocked along either axis it moves on, treating a stop as a hit on a
            // wall or floor.
            if (controller.velocity.x == 0 && dir.x != 0 || controller.velocity.y == 0 && dir.y != 0)
            {
                if (impactParticle != null)
                {
                    Instantiate(impactParticle, transform.position, Quaternion.Euler(0, 0, 0));
                }
                Destroy(gameObject);
            }
        }
    }

    void getTarget(GameObject other)
    {
        target = other;
    }

    void returnTo(GameObject other)
    {
        returnTarget = other;
    }

    void OnTriggerEnter(Collider other)
    {
        // Touches only count after launch, so a growing ball cannot hit anyone.
        if (shotBall == true)
        {
            if (other.tag == "Player" || other.tag == "invisible")
            {
                other.SendMessage("turnToToad", SendMessageOptions.DontRequireReceiver);

                if (returnTarget != null)
                {
                    returnTarget.SendMessage("resetCounter", SendMessageOptions.DontRequireReceiver);
                }

                if (impactParticle != null)
                {
                    Instantiate(impactParticle, transform.position, Quaternion.Euler(0, 0, 0));
                }

                Destroy(gameObject);
            }
        }
    }
}
