/*
 * Swaps the renderer's texture each frame to a flipbook frame picked from the
 * CharacterController's motion. Rising and falling frames share the jump array, one half each.
 * Idle frames depend on how long the character has stood still. Walk or run frames advance at a
 * rate proportional to horizontal speed. eatAnimation pauses that selection for 0.2 seconds so the
 * eat texture stays visible.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class babyAnimator : MonoBehaviour
{
	public float frameRate = 12.0f;
	
	public Texture [] idleTextures;
	public Texture [] walkTextures;
	public Texture [] runTextures;
	public Texture [] jumpTextures;
	public Texture eatTexture;
	
	/// <summary>
	/// While false, Update returns before touching the texture.
	/// </summary>
	private bool canAnimate = true;
	private CharacterController controller;
	/// <summary>
	/// Fractional position in the walk or run cycle; i is the next frame index to show, and both
	/// are shared by the two cycles.
	/// </summary>
	private float counter;
	private float jumpCounter;
	private float fallCounter;
	private float idleCounter;
	private bool jumpAtk;
	private bool groundAtk;
	private int iJump;
	private int i;

	public virtual void Start (){
		controller = (CharacterController)GetComponent(typeof(CharacterController));
	}

	/// <summary>
	/// Picks the frame from the controller's velocity each frame, but leaves the eat frame shown
	/// while canAnimate is off.
	/// </summary>
	public virtual void Update (){
		if(!canAnimate)
			return;
		
		// Direction is dropped here; only the magnitude of horizontal velocity picks frames.
		float speed = controller.velocity.x;
		
		if(speed < 0)
			speed = speed * -1f;
			
		int frame;
		
		if(controller.isGrounded == false){
			if(controller.velocity.y > 2){ // jump
				// Advances 12 frames per second through the first half of jumpTextures, so with 8
				// textures frames 0 to 3 play over a third of a second and the last one then stays
				// until landing.
				jumpCounter = jumpCounter + (Time.deltaTime * 12);
								
				if(jumpCounter < jumpTextures.Length/2){
					frame = Mathf.FloorToInt(jumpCounter);

					renderer.material.mainTexture = jumpTextures[frame];
				}
			}				
		}

		if(controller.isGrounded == false){
			if(controller.velocity.y < 2){ //fall
				fallCounter = fallCounter + (Time.deltaTime * 12);
				
				if(fallCounter < jumpTextures.Length/2){
					frame = Mathf.FloorToInt(fallCounter);
					
					// Falling frames are the second half of jumpTextures, offset by Length/2; with
					// 8 textures a fallCounter of 1.5 shows texture 5.
					renderer.material.mainTexture = jumpTextures[frame + jumpTextures.Length/2];
				}
			}
		}
		
		if(speed == 0){
			idleCounter = idleCounter + Time.deltaTime * 1; //count the amount of time that the char hasn't moved
			
			if(controller.isGrounded){
				// Under two seconds of standing shows idleTextures[0], after that idleTextures[1];
				// any movement resets the timer below.
				if(idleCounter < 2){
					if(renderer.material.mainTexture != idleTextures[0])//display the idle look animation
						renderer.material.mainTexture = idleTextures[0];
				}
			}
			
			if(controller.isGrounded){
				if(idleCounter > 2){
					if(renderer.material.mainTexture != idleTextures[1])//display the idle blink animation
						renderer.material.mainTexture = idleTextures[1];
				}
			}
		}else{
			idleCounter = 0;
		}

		if(controller.isGrounded){
			// Zeroing these on the ground makes the next jump or fall start at its first frame.
			jumpCounter = 0;
			fallCounter = 0;
			iJump = 0;
			
			if(speed < 6)
			{
				// At frameRate 12 the cycle advances frameRate/6 = 2 frames per unit of speed per
				// second, so speed 3 gives 6 frames per second.
				counter = counter + (Time.deltaTime * speed)*(frameRate/6);
				
				if(counter < walkTextures.Length){
					// Frame i is shown once counter passes i, and i only advances when the texture
					// actually changes.
					if(counter > i){
						if(renderer.material.mainTexture != walkTextures[i]){
							renderer.material.mainTexture = walkTextures[i];
							i ++;
						}
					}
				}
				
				// Wraps to the first frame once the cycle is past its last texture.
				if(counter > walkTextures.Length){
					counter = 0;
					i = 0;
				}
			}
			
			if(speed > 6)
			{
				counter = counter + (Time.deltaTime * speed)*(frameRate/6);
				
				if(counter < runTextures.Length){
					if(counter > i){
						if(renderer.material.mainTexture != runTextures[i]){
							renderer.material.mainTexture = runTextures[i];
							i ++;
						}
					}
				}
				
				if(counter > runTextures.Length){
					counter = 0;
					i = 0;
				}
			}
		}
	}


	/// <summary>
	/// A second jump in the air starts the jump frames again from the first.
	/// </summary>
	public virtual void resetJump (){
		jumpCounter = 0;
		fallCounter = 0;
	}

	public virtual IEnumerator eatAnimation (){
		// babyDeer broadcasts this by name on touching food, and its own pause there is also 0.2
		// seconds.
		canAnimate = false;
		
		renderer.material.mainTexture = eatTexture;
		yield return new WaitForSeconds(0.2f);
		canAnimate = true;
	}
}
