/*
 * Drives a non-player creature with a CharacterController: it wanders at random, chases the Player
 * when within 15 units, stops near them, jumps over obstacles and off ledges, and eats Food
 * triggers. Motion is kept in two vectors, oldVel and vel, and each frame moves by a blend between
 * them over goTime seconds, so every decision sets vel, snapshots oldVel and zeroes goTime. It
 * also asks the block beneath it for an id and can save that id and its position to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class babyDeer : MonoBehaviour
{
	public float jumpHeight = 14;
	public float runSpeed = 9.0f;
	public float walkSpeed = 3.0f;

	private RaycastHit ray;
	private CharacterController controller;
	private GameObject target;
	/// <summary>
	/// onPatrol enables random wandering, isAggro means chasing, and isClose means it has stopped
	/// near the player.
	/// </summary>
	private bool onPatrol = true;
    private bool isAggro;
	private bool dir;
    private bool isClose;
	
	private float gravity = 1.0f;
	private float transSpeed = 3.0f;
	private float goTime;
	/// <summary>
	/// Seconds left until the next random patrol choice.
	/// </summary>
	private float patrolCounter = 0.5f;
	private float jumpCounter;

	private int idleCount;
	
	private Vector3 oldVel;
	private Vector3 vel;
    private Vector3 origPos;
    
    private float origX;
    private float playerX;
    
    private int myId;
    private float checkIdCounter;
    
    private RaycastHit rayRight;
    private RaycastHit rayLeft;
    private RaycastHit rayDown;
    private bool canMove = true;
    private float groundCounter;
    
	public virtual void Awake (){
		transform.name = "babyDeer";
		
		GameObject[] gos;
		int i;
		int len;
		
		// Skips itself; every other Friendly object and the Player then pass through this
		// collider.
		gos = GameObject.FindGameObjectsWithTag("Friendly");
		len = gos.Length;
		for(i = 0; i < len; ++i){
			if(transform.collider != null && gos[i].transform != transform)
				Physics.IgnoreCollision(gos[i].collider, collider);
		}
		target = GameObject.FindGameObjectWithTag("Player");
		Physics.IgnoreCollision(target.collider, collider);
		
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		
		origPos = transform.position;
		
        // The sign of origX is the facing used when moving right; negating it mirrors the sprite.
        origX = transform.localScale.x;
        
        getBlockId();
	}

	public virtual void Update (){
        int choice;
        
		// Mirrors the sprite to match horizontal motion; zero velocity leaves the facing
		// unchanged.
		if(controller.velocity.x < 0)
		{
			if(transform.localScale.x != -origX)
			{
				Vector3 scale = transform.localScale;
				scale.x = -origX;
				transform.localScale = scale;
			}
		}
		
		if(controller.velocity.x > 0)
		{
			if(transform.localScale.x != origX)
			{
				Vector3 scale = transform.localScale;
				scale.x = origX;
				transform.localScale = scale;
			}
		}

		float distance = Vector3.Distance(target.transform.position, transform.position);
		
		Vector3 position = transform.position;
		// Pins depth to 0.5 so the creature stays on the play plane.
		position.z = 0.5f;
		transform.position = position;
		
		if(onPatrol){
			patrolCounter = patrolCounter - Time.deltaTime;

			if(patrolCounter < 0){
				 // The integer Range excludes 5, so 0 or 1 walks left or right at 4 units per
				 // second and 2, 3 or 4 stands still, three chances in five.
				 choice = Random.Range(0, 5);

				patrolCounter = Random.Range(1.0f, 3.0f);
 
				if(choice == 0){
                    idleCount = 0;
                    
					dir = false;
					oldVel = controller.velocity;
					vel = new Vector3(-4, vel.y, 0);
					
					goTime = 0;
				}
				
				if(choice == 1){
                    idleCount = 0;
                    
					dir = true;
					oldVel = controller.velocity;
					vel = new Vector3(4, vel.y, 0);

					goTime = 0;
				}
				
				if(choice == 2 || choice == 3 || choice == 4){
                    idleCount ++;
                    
					patrolCounter = Random.Range(1.5f, 4.0f);
					oldVel = controller.velocity;
					vel = new Vector3(0, vel.y, 0);
					
					goTime = 0;
                    
                    // Sent only on the second standing choice in a row; a third does not resend
                    // until a walk resets the count.
                    if(idleCount == 2)
                        BroadcastMessage("doIdle", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		if(!isAggro){
            if(distance < 15)
            {
				// dir ends up pointing away from the player so the chase checks below see a
				// mismatch and issue the run velocity in this same frame.
				dir = true;
				onPatrol = false;
				isAggro = true;
				
				if(target.transform.position.x > transform.position.x && dir == true)
					dir = false;
				else
					dir = true;
            }
		}
		if(isAggro){
            // Leaving needs more than 16 units, one more than entering, so the state does not flip
            // every frame at the border.
            if(distance > 16)
            {
            	onPatrol = true;
                isAggro = false;
            }
		}		
		
		// canMove is cleared while eating, which freezes these chase decisions.
		if(isAggro && canMove){
            // When standing still, it turns to face the player because the velocity-based flip
            // above has nothing to go on.
            if(controller.velocity.x == 0){
                if(target.transform.position.x > transform.position.x){
                    if(transform.localScale.x != origX){
                        Vector3 scale = transform.localScale;
                        scale.x = origX;
                        transform.localScale = scale;
                    }                            
                }
				
                if(target.transform.position.x < transform.position.x){
                    if(transform.localScale.x != -origX){
                        Vector3 scale = transform.localScale;
                        scale.x = -origX;
                        transform.localScale = scale;
                    }                        
                }
			}
			
			if(target.transform.position.x < transform.position.x && dir == true && isClose == false){
				dir = false;
				oldVel = controller.velocity;
				vel = new Vector3(-runSpeed, vel.y, 0);

				goTime = 0;
			}
			
			if(target.transform.position.x > transform.position.x && dir == false && isClose == false){
				dir = true;
				oldVel = controller.velocity;
				vel = new Vector3(runSpeed, vel.y, 0);

				goTime = 0;
			}
			
			// Under 7 units it halts and goes back to wandering; it resumes the chase only beyond
			// 12, again flipping dir so a chase branch fires.
			if(distance < 7 && isClose == false){
				onPatrol = true;
				isClose = true;
				oldVel = controller.velocity;
				vel = new Vector3(0, vel.y, 0);
				goTime = 0;
			}
			
			if(distance > 12 && isClose == true){
				isClose = false;
				onPatrol = false;
				
				if(target.transform.position.x < transform.position.x)
					dir = true;
				else
					dir = false;
			}
			
			// Within 2.5 units any patrol step is cancelled every frame.
			if(distance < 2.5f && onPatrol == true){
				oldVel = controller.velocity;
				vel = new Vector3(0, vel.y, 0);
				goTime = 0;
			}
		}
		
        // Beyond 35 units from the player it does not move at all.
        if(distance < 35){
            goTime = goTime + Time.deltaTime;

            // Lerp clamps goTime to 1, so horizontal speed ramps from the old to the new value
            // over one second: going from 0 to 4, after 0.5 s it moves at 2 units per second.
            // Vertical speed is applied directly.
            controller.Move(new Vector3(Mathf.Lerp(oldVel.x * Time.deltaTime, vel.x * Time.deltaTime, goTime), vel.y * Time.deltaTime, 0));
        	
        	checkIdCounter = checkIdCounter + Time.deltaTime;
        	
        	// Refreshes the block id once a second while near the player.
        	if(checkIdCounter > 1){
        		checkIdCounter = 0;
        		getBlockId();
        	}
        }

		// Jump cooldown; each jump sets it to 1.5 seconds.
		jumpCounter = jumpCounter - Time.deltaTime;

		if(dir == true){
			if(Physics.Raycast(transform.position, transform.right, out rayRight)){
				if(rayRight.distance < 6){
					// A jump starts when an obstacle is within 6 units while moving faster than
					// 10, or within 0.75 units while the player is more than 5 away, provided it
					// is grounded and the cooldown has run out; player, invisible and trigger
					// colliders do not count.
					if(controller.velocity.x > 10){
                        if(rayRight.transform.tag != "Player" && rayRight.transform.tag != "invisible" && rayRight.transform.tag != "Food" && rayRight.collider.isTrigger == false){
                            if(controller.isGrounded == true){
                                if(jumpCounter <= 0){
                                    vel.y = jumpHeight;
                                
                                    jumpCounter = 1.5f;
                                }
                            }
                        }
					}
				}
				
				if(rayRight.distance < 0.75f && distance > 5){
                    if(rayRight.transform.tag != "Player" && rayRight.transform.tag != "invisible" && rayRight.transform.tag != "Food" && rayRight.collider.isTrigger == false){
                        if(controller.isGrounded == true){
                            if(jumpCounter <= 0){
                                vel.y = jumpHeight;
                            
                                jumpCounter = 1.5f;
                            }
                        }
                    }
				}
			}
		}else{
			if(Physics.Raycast(transform.position, -transform.right, out rayLeft)){
				if(rayLeft.distance < 6){
					if(controller.velocity.x < -10){
                        if(rayLeft.transform.tag != "Player" && rayLeft.transform.tag != "invisible" && rayLeft.collider.isTrigger == false){
                            if(controller.isGrounded == true){
                                if(jumpCounter <= 0){
                                    vel.y = jumpHeight;
                                
                                    jumpCounter = 1.5f;
                                }
                            }
                        }
					}
				}
				
				if(rayLeft.distance < 0.75f && distance > 5){
                    if(rayLeft.transform.tag != "Player" && rayLeft.transform.tag != "invisible" && rayLeft.collider.isTrigger == false){
                        if(controller.isGrounded == true){
                            if(jumpCounter <= 0){
                                vel.y = jumpHeight;
                            
                                jumpCounter = 1.5f;
                            }
                        }
                    }
				}
			}
		}
		
		// Leaving a ledge: if the ground below is more than 5 units down within 0.15 s of becoming
		// airborne, it jumps.
		if(Physics.Raycast(transform.position, -transform.up, out rayDown)){
			if(groundCounter < 0.15f && rayDown.distance > 5){
				vel.y = jumpHeight;
			}		
		}

		if(controller.isGrounded == false){
			// Gravity of 50 units per second squared while airborne.
			vel.y = vel.y - (50 * Time.deltaTime);
			
			groundCounter = groundCounter + Time.deltaTime;
		}else{
			groundCounter = 0;
			
			// On the ground the downward speed is capped at 1.5 instead of growing.
			if(vel.y < -1.5f)
				vel.y = -1.5f;
		}
	}

	/// <summary>
	/// Asks the parent of whatever lies straight below to handle returnId, passing this object;
	/// receiveId stores an id it is given.
	/// </summary>
	public virtual void getBlockId (){
		if(Physics.Raycast(transform.position, -transform.up, out ray)){
			if(ray.transform.parent != null){
				ray.transform.parent.SendMessage("returnId", gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void receiveId (int theId){
		myId = theId;
		
		print("got id for baby: " + myId);
	}

	/// <summary>
	/// With a block below, it hands itself to that block's parent through returnBabyId; with
	/// nothing below, it saves the last known id and position instead. A hit without a parent does
	/// nothing.
	/// </summary>
	public virtual void setBlock (){
		if(Physics.Raycast(transform.position, -transform.up, out ray)){
			if(ray.transform.parent != null){
				ray.transform.parent.SendMessage("returnBabyId", gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}else{
			StartCoroutine(setDeathId(myId)); // if death outside of normal block
		}
	}

	public virtual IEnumerator setDeathId (int theId){
		// After half a second, stores the id as playerBlock and the current position as playerX
		// and playerY.
		yield return new WaitForSeconds(0.5f);
		
		print("got respawn/death id for baby: " + theId);
		
		PlayerPrefs.SetInt("playerBlock", theId);
		
		print("player block was set to on death: " + theId);
		
		PlayerPrefs.SetFloat("playerX", transform.position.x);
		PlayerPrefs.SetFloat("playerY", transform.position.y);
	}

	public virtual IEnumerator OnTriggerEnter (Collider other){
		if(other.tag == "Food"){
			// Stops the chase logic while eating; a goTime of 1 makes the blend use vel at once,
			// so it halts on the spot.
			canMove = false;
			
			oldVel = controller.velocity;
			vel = new Vector3(0, vel.y, 0);
			
			goTime = 1.0f;
			
			BroadcastMessage("eatAnimation", SendMessageOptions.DontRequireReceiver);
			other.SendMessage("stoleFood", SendMessageOptions.DontRequireReceiver);
			// After the eat animation's 0.2 seconds, restores the velocity it had on contact and
			// ramps back to it from the current one.
			yield return new WaitForSeconds(0.2f);
			canMove = true;
			vel = oldVel;
			
			oldVel = controller.velocity;
			goTime = 0;
		}
	}
}
