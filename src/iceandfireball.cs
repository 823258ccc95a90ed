/*
 * A chargeable projectile held by a parent. While the power key or button is held it grows from
 * 0.35 toward scale 2, speeds up and cycles charge frames. On release or at maxSize, setBlast
 * detaches it, turns on physics and launches it in the parent's facing direction. In flight it
 * cycles blast frames, sends fire or ice damage scaled by its speed to whatever it touches, and
 * explodes against solid colliders.
 */
using UnityEngine;

[System.Serializable]
public class iceandfireball : MonoBehaviour
{
	public Texture[] chargeTextures;
	public Texture[] blastTextures;
    public float maxSize = 2.0f;
    public float chargeSpeed = 2.0f;
    public float speedIncrease = 2.0f;
    public GameObject explosionParticle;
    public bool isIce;

	private float goTime;
	private float counter;
	private bool charging = true;
	private bool goingRight;
	private bool goingLeft;
	private int i;
	private float speed = 12.0f;

	public virtual void Awake (){
		renderer.material.mainTexture = null;
		transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
	}

	public virtual void Update (){
		if((Input.GetKeyUp("left shift") || Input.GetButtonUp("p1power")) && charging){
			charging = false;
			setBlast();
		}

	    if(charging){
	        // goTime grows by chargeSpeed/12 per second, 1/6 with chargeSpeed 2, so a full charge
	        // takes about six seconds.
	        goTime = goTime + Time.deltaTime / (12/chargeSpeed);

	        // Launch speed rises by speedIncrease times chargeSpeed per second, 4 per second by
	        // default.
	        speed = speed + Time.deltaTime * (speedIncrease * chargeSpeed);

	        transform.localScale = Vector3.Lerp(new Vector3(0.35f, 0.35f, 0.35f), new Vector3(2, 2, 2), goTime);


			// Plays 16 frames per second, wrapping after the last texture.
			counter = counter + Time.deltaTime * 16;

			if(counter > i){
				if(renderer.material.mainTexture != chargeTextures[i]){
					renderer.material.mainTexture = chargeTextures[i];
					i++;
				}
			}
			
			if(counter > chargeTextures.Length - 1){
				counter = 0;
				i = 0;
			}

			// With maxSize 2 the charge ends at scale 1.98, when goTime is near 0.99.
			if(transform.localScale.x >= maxSize * 0.99f){
				charging = false;
				setBlast();
			}
		} else {
			counter = counter + Time.deltaTime * 16;
			
			if(counter > i){
				if(renderer.material.mainTexture != blastTextures[i]){
					renderer.material.mainTexture = blastTextures[i];
					i++;
				}
			}
			
			if(counter > blastTextures.Length - 1){
				counter = 0;
				i = 0;
			}
			
			// Copies only the z component of the look rotation quaternion into the current
			// rotation.
			float angleZ = Quaternion.LookRotation(rigidbody.velocity).z;
			Quaternion rotation = transform.rotation;
			rotation.z = angleZ;
			transform.rotation = rotation;
		}

	    if(goingRight){
			Vector3 velocity = rigidbody.velocity;
			// Horizontal speed is held at 1.5 times speed every frame while gravity acts on y.
			velocity.x = speed * 1.5f;
			rigidbody.velocity = velocity;
	    }

	    if(goingLeft){
			Vector3 velocity = rigidbody.velocity;
			velocity.x = -speed * 1.5f;
			rigidbody.velocity = velocity;
	    }
	}

	public virtual void mobilePowerButtonUp (){
		charging = false;
		setBlast();
	}

	public virtual void setBlast (){
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;

	    Vector3 velocity = rigidbody.velocity;
	    velocity.y = 1;
	    rigidbody.velocity = velocity;

	    // Needs its parent at this point: the sign of the parent's scale picks the launch side
	    // before detaching.
	    if(transform.parent.transform.localScale.x > 0){
	        transform.parent = null;
			goingRight = true;
	    }else{
	        transform.parent = null;
			goingLeft = true;
	    }
	}

	public virtual void OnTriggerEnter (Collider other){
	    if(charging == false){
			// speed 12 at the start gives 2; after three seconds of default charging it is 24,
			// giving 4.
			int damage = Mathf.FloorToInt(speed/6);

			if(!isIce){
				other.BroadcastMessage("gotHit", damage, SendMessageOptions.DontRequireReceiver);   
            	other.BroadcastMessage ("projectileHit", damage, SendMessageOptions.DontRequireReceiver);
        	}else{
				// Ice sends triple damage as gotFrozen instead.
				other.BroadcastMessage("gotFrozen", damage*3, SendMessageOptions.DontRequireReceiver);
			}

            if(other.collider.isTrigger == false){
                // Destroy takes effect at the end of the frame, so the explosion below can still
                // read goTime.
                Destroy (gameObject);
                
                if(explosionParticle != null){
                    GameObject explosionClone = (GameObject)Instantiate(explosionParticle, transform.position + new Vector3(0, 0.65f, 0), Quaternion.Euler(0, 0, 0));
                    
                    Transform particle = explosionClone.transform.GetChild(0);
                    
                    ParticleSystem particleEmitter = (ParticleSystem)particle.GetComponent(typeof(ParticleSystem));
                    
                    // Explosion size follows the charge: goTime 0.5 gives 7. The explosion's first
                    // child needs a ParticleSystem.
                    particleEmitter.startSize = goTime *12 + 1;
                }               
            }
            
            if(other.tag == "pushabletrigger")
                other.BroadcastMessage("lightFire", SendMessageOptions.DontRequireReceiver);
	    }
	}
}
