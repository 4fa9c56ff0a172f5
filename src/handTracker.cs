/*
 * Drives one tracked hand's painting. startGen picks a mode, then Update leaves a trail of spawned
 * objects each frame until StopGen ends the run. startGen resets the shared counters and flags,
 * chooses the material set or first attached object for the mode, and sets started. Update
 * branches on gameMode and uses the frame counter count for all timing. Objects that still follow
 * the hand are children of this transform; once finished they are reparented under drawings so
 * they stay where they were left. The object's name tells left from right and sets a suffix used
 * to name spawned splats.
 */
using UnityEngine;

public class handTracker : MonoBehaviour {
	
	public GameObject mainCam;
	public GameObject drawings;
	int count;
	public GameObject drawingPrefab;
	bool started;
	int rMat;
	int rX;
	int rY;
	int rZ;
	float scaleRandom;
	Material[] matChosen;
	public Material[] matGrowth;
	public Material[] matBalance;
	int maxMat;
	/// <summary>
	/// False means the current mode picks fresh random values (material, scale, delay or trail
	/// length) on the next frame; each spawn sets it back to false.
	/// </summary>
	bool spawnNow;
	int gameMode;
	public Material matTransparent;
	int objCounter;
	string handSuffix;
	public GameObject cursor;
	public GameObject iceTrail;
	public GameObject soloBlob;
	public GameObject spawn1;
	public GameObject spawn2;
	public GameObject[] waterSplat;
	public GameObject waterBlobBlue;
	public GameObject waterBlobGreen;
	public GameObject sumiStroke;
	public GameObject[] sumiSplats;
	public Material[] sumiBrush;
	/// <summary>
	/// Flips between the two phases of the timed cycle in modes 4 and 5. sumiOnce says whether the
	/// current phase's end frame, sumiNewCount, has been scheduled yet.
	/// </summary>
	bool sumiInkChange;
	int sumiNewCount;
	bool sumiOnce;
	public GameObject lightWhirl;
	int lightX;
	public GameObject iceFilter;
	public float sumiY1;
	public float sumiY2;
	public GameObject lotusPrefab;
	/// <summary>
	/// In mode 4, wX1 and wY1 first hold a sampled hand position and are then overwritten with the
	/// new splat's x/y offset from the hand; wX2 and wY2 hold the second sample.
	/// </summary>
	public int wX1;
	public int wX2;
	public int wY1;
	public int wY2;
	public int wType;
	bool once;
	bool sumiHold;
	Vector3 sumiHoldPos;
	/// <summary>
	/// Consecutive frames the hand has stayed within 0.1 on x and y of its previous position;
	/// reaching exactly 80 spawns one hold object, so a longer hold still spawns only one.
	/// </summary>
	int sumiHoldCount;
	public Material[] lightMat;
	bool lightOnce;
	public Material[] iceMat;
	public GameObject inkGrow;
	GameObject holdObj;
	int sumiSplatDelay;
	public GameObject waterColourOld;
	public Material[] inkGrowMat;
	
	void Start ()
	{
		// Any other name leaves handSuffix null, and the string concatenation then names splats
		// with the counter alone.
		if (name == "LeftHand")
		{
			handSuffix = "l";
		}
		else if (name == "RightHand")
		{
			handSuffix = "r";
		}
	}
	
	void Update () 
	{
		if (started == true)
		{
			// count is a frame counter reset by startGen and by each ice or light hand-off; all
			// timing below is in frames, so it depends on frame rate.
			count += 1;
			
			if (gameMode == 2) //ice painting section starts
			{
				// The first pass creates an inactive placeholder trail and sets lightX to 10, so
				// it is handed off after 10 frames; later passes choose a segment length of 150 to
				// 499 frames.
				if (spawnNow == false)
				{
					lightX = Random.Range(150,500);
					if (lightOnce == false)
					{
						spawn2 = Instantiate(iceTrail, transform.position, transform.rotation) as GameObject;
						spawn2.active = false;
						spawn2.transform.parent = transform;
						lightX = 10;
						lightOnce = true;
					}
					spawnNow = true;
				}
				// Leaves the current segment in drawings and attaches a fresh one with one of
				// iceMat[0..2]. Resetting count restarts the timer, so with lightX 300 the next
				// hand-off comes 300 frames later.
				if (count%lightX == 0 && spawnNow == true)
				{
					spawn2.transform.parent = drawings.transform;
					spawn2 = Instantiate(iceTrail, transform.position, transform.rotation) as GameObject;
					spawn2.renderer.material = iceMat[Random.Range(0,3)];
					spawn2.transform.parent = transform;
					spawnNow = false;
					count = 0;
				}
			}
			
			if (gameMode == 0 || gameMode == 1)
			{
				// Chosen once per spawn: a material index from 0 to maxMat-1, a scale of 0.6 to
				// 1.2 and a tilt of -30 to 29 degrees per axis. The hand marker itself takes that
				// material, is flattened on y and is scaled to ten times the spawn scale on x and
				// z.
				if (spawnNow == false)
				{
					rMat = Random.Range(0,maxMat);
					renderer.material = matChosen[rMat];
					scaleRandom = Random.Range(0.6f,1.2f);
					rX = Random.Range(-30,30);
					rY = Random.Range(-30,30);
					rZ = Random.Range(-30,30);
					transform.eulerAngles = new Vector3((90+rX),(180+rY),(0+rZ));
					transform.localScale = new Vector3(scaleRandom*10,0.0001f,scaleRandom*10);
					spawnNow = true;
				}
				// Every 20th frame drops a copy 15 units further on z under drawings, with the
				// same material and scale; clearing spawnNow makes the next frame pick new values,
				// so consecutive copies differ.
				if (count%20 == 0)
				{
					GameObject spawn1;
					spawn1 = Instantiate(drawingPrefab, transform.position + new Vector3(0,0,15), transform.rotation) as GameObject;
					spawn1.transform.localScale = new Vector3(scaleRandom,scaleRandom,scaleRandom);
					spawn1.transform.parent = drawings.transform;
					spawn1.renderer.material = matChosen[rMat];
					spawnNow = false;
				}
			}//spawning objects in growth or balance
			
			// Hides the hand marker in the modes that paint with attached effects instead.
			if (gameMode == 2 || gameMode == 3 || gameMode == 4 || gameMode == 5)
			{
				renderer.material = matTransparent;
			}
			
			if (gameMode == 4) //water colouring starts
			{
				// Hold detection needs both the x and y distance from last frame's position to be
				// at most 0.1 to extend the count; a larger move on either axis resets it.
				if (transform.position.x > sumiHoldPos.x)
				{
					if (transform.position.x - sumiHoldPos.x <= 0.1)
					{
						if (transform.position.y > sumiHoldPos.y)
						{
							if (transform.position.y - sumiHoldPos.y <= 0.1)
							{
								sumiHoldCount += 1;
							}
							else
							{
								sumiHoldCount = 0;
							}
						}
						else if (sumiHoldPos.y-transform.position.y <= 0.1)
						{
							sumiHoldCount += 1;
						}
						else
						{
							sumiHoldCount = 0;
						}
					}
					else
					{
						sumiHoldCount = 0;
					}
				}
				else if (sumiHoldPos.x-transform.position.x <= 0.1)
				{
					if (transform.position.y > sumiHoldPos.y)
					{
						if (transform.position.y - sumiHoldPos.y <= 0.1)
						{
							sumiHoldCount += 1;
						}
						else
						{
							sumiHoldCount = 0;
						}
					}
					else if (sumiHoldPos.y-transform.position.y <= 0.1)
					{
						sumiHoldCount += 1;
					}
					else
					{
						sumiHoldCount = 0;
					}
				}
				else
				{
					sumiHoldCount = 0;
				}
				
				// The empty catch swallows the failure when no hold object exists yet, as on every
				// moving frame before the first hold.
				if (sumiHoldCount == 0)
				{
					try
					{
						holdObj.SendMessage("stopAnimate");
					}
					catch{}
				}
				else if (sumiHoldCount == 80)
				{
					// Spawned once per hold after 80 still frames, then pushed to z -170, turned
					// by a random angle and scaled on all axes by one shared factor of 0.8 to 1.2.
					holdObj = Instantiate(inkGrow, transform.position + new Vector3(0,0,-20), transform.rotation) as GameObject;
					holdObj.renderer.material = inkGrowMat[Random.Range(0,3)];
					holdObj.transform.position = new Vector3(holdObj.transform.position.x, holdObj.transform.position.y, -170);
					int holdAngle = Random.Range(0,361);
					holdObj.transform.RotateAroundLocal(Vector3.forward,holdAngle);
					float holdRandom = Random.Range(-0.2f,0.2f);
					holdObj.transform.localScale = new Vector3(holdObj.transform.localScale.x*(1+holdRandom),holdObj.transform.localScale.y*(1+holdRandom), holdObj.transform.localScale.z*(1+holdRandom));
					holdObj.transform.parent = drawings.transform;
				}
				
				// Stored after the check so the next frame compares against this frame's position.
				sumiHoldPos = transform.position;
				
				// The two branches mirror each other: one builds a splat in spawn2 while spawn1
				// finishes, and the other swaps the roles, so the hand alternates between the two
				// slots.
				if (sumiInkChange == false)
				{
					if (sumiOnce == false)
					{
						// Cycle length is 60 to 180 frames, except the first cycle after startGen,
						// which is 30.
						int holdWait = Random.Range(60,181);
						if (once == false)
						{
							holdWait = 30;
							once = true;
						}
						sumiNewCount = count + holdWait;
						sumiOnce = true;
					}
					else
					{
						// Samples the hand position 30 and then 25 frames before the cycle ends,
						// cast to whole units, to get its direction over those 5 frames.
						if (count == sumiNewCount-30)
						{
							wX1 = (int)transform.position.x;
							wY1 = (int)transform.position.y;
						}
						if (count == sumiNewCount-25)
						{
							wX2 = (int)transform.position.x;
							wY2 = (int)transform.position.y;
							// Right-and-up or left-and-down movement gives type 2, and
							// right-and-down or left-and-up gives type 1; a coin flip then turns 1
							// into 3 and 2 into 4. For example, moving right and down with no flip
							// gives type 1 and an offset of (-5, 5).
							if (wX2 >= wX1)
							{
								if (wY2 >= wY1)
								{
									wType = 2;
								}
								else if (wY2 < wY1)
								{
									wType = 1;
								}
							}
							else if (wX2 < wX1)
							{
								if (wY2 >= wY1)
								{
									wType = 1;
								}
								else if (wY2 < wY1)
								{
									wType = 2;
								}
							}
							if (Random.Range(0,2) == 1)
							{
								if (wType == 1)
								{
									wType = 3;
								}
								else if (wType == 2)
								{
									wType = 4;
								}
							}
							if (wType == 1)
							{
								wX1 = -5;
								wY1 = 5;
							}
							else if (wType == 2)
							{
								wX1 = 5;
								wY1 = 5;
							}
							else if (wType == 3)
							{
								wX1 = 5;
								wY1 = 5;
							}
							else if (wType == 4)
							{
								wX1 = 5;
								wY1 = -5;
							}
						}
						if (count == sumiNewCount-20)
						{
							// The new splat appears at that offset and 15 further on z, then moves
							// 10% of the way toward the hand each frame for 20 frames; for a still
							// hand, about 12% of the offset is left (0.9 to the 20th).
							spawn2 = Instantiate(waterSplat[Random.Range(0,5)], transform.position + new Vector3(wX1,wY1,15), transform.rotation) as GameObject;
							spawn2.transform.parent = transform;
						}
						if (count > sumiNewCount-20 && count <= sumiNewCount)
						{
							spawn2.transform.position = Vector3.Lerp(spawn2.transform.position, transform.position, 0.1f);
						}
						// The previous splat stops emitting and is left in drawings; in the first
						// cycle that is the placeholder made by startGen.
						if (count == sumiNewCount)
						{
							spawn1.SendMessage("stopEmit");
							spawn1.transform.parent = drawings.transform;
							sumiOnce = false;
							sumiInkChange = true;
						}
					}
				}
				else
				{
					// Same schedule with spawn1 and spawn2 swapped, and without the shorter first
					// cycle.
					if (sumiOnce == false)
					{
						int holdWait = Random.Range(60,181);
						sumiNewCount = count + holdWait;
						sumiOnce = true;
					}
					else
					{
						if (count == sumiNewCount-30)
						{
							wX1 = (int)transform.position.x;
							wY1 = (int)transform.position.y;
						}
						if (count == sumiNewCount-25)
						{
							wX2 = (int)transform.position.x;
							wY2 = (int)transform.position.y;
							if (wX2 >= wX1)
							{
								if (wY2 >= wY1)
								{
									wType = 2;
								}
								else if (wY2 < wY1)
								{
									wType = 1;
								}
							}
							else if (wX2 < wX1)
							{
								if (wY2 >= wY1)
								{
									wType = 1;
								}
								else if (wY2 < wY1)
								{
									wType = 2;
								}
							}
							if (Random.Range(0,2) == 1)
							{
								if (wType == 1)
								{
									wType = 3;
								}
								else if (wType == 2)
								{
									wType = 4;
								}
							}
							if (wType == 1)
							{
								wX1 = -5;
								wY1 = 5;
							}
							else if (wType == 2)
							{
								wX1 = 5;
								wY1 = 5;
							}
							else if (wType == 3)
							{
								wX1 = 5;
								wY1 = 5;
							}
							else if (wType == 4)
							{
								wX1 = 5;
								wY1 = -5;
							}
						}
						if (count == sumiNewCount-20)
						{
							spawn1 = Instantiate(waterSplat[Random.Range(0,5)], transform.position + new Vector3(wX1,wY1,15), transform.rotation) as GameObject;
							spawn1.transform.parent = transform;
						}
						if (count > sumiNewCount-20 && count <= sumiNewCount)
						{
							spawn1.transform.position = Vector3.Lerp(spawn1.transform.position, transform.position, 0.1f);
						}
						if (count == sumiNewCount)
						{
							spawn2.SendMessage("stopEmit");
							spawn2.transform.parent = drawings.transform;
							sumiOnce = false;
							sumiInkChange = false;
						}
					}
				}
				
				if (spawnNow == false)
				{
					scaleRandom = Random.Range(0.8f,1f);
					spawnNow = true;
				}
				
				if (count%5000000000 == 0)
				{
					objCounter += 1;
					GameObject spawn1;
					int randomBlob = Random.Range(0,2);
					GameObject chosenBlob;
					if (randomBlob == 0)
					{
						chosenBlob = waterBlobBlue;
					}
					else
					{
						chosenBlob = waterBlobGreen;
					}
					
					spawn1 = Instantiate(chosenBlob, transform.position + new Vector3(0,0,15), transform.rotation) as GameObject;
					spawn1.transform.localScale = new Vector3(scaleRandom,scaleRandom,scaleRandom);
					spawn1.transform.parent = drawings.transform;
					spawn1.name = objCounter.ToString()+handSuffix;
					
					if (objCounter != 1)
					{
						GameObject findObject;
						findObject = GameObject.Find((objCounter-1).ToString()+handSuffix);
						Vector3 target = new Vector3(findObject.transform.position.x, findObject.transform.position.y, spawn1.transform.position.z);
						spawn1.transform.LookAt(target);
						spawn1.transform.RotateAroundLocal(Vector3.forward,90);
					}
					spawnNow = false;
				}
			}
			
			if (gameMode == 3)
			{
				// Same hand-off scheme as the ice mode, using lightWhirl objects and one of
				// lightMat[0..2].
				if (spawnNow == false)
				{
					lightX = Random.Range(150,500);
					if (lightOnce == false)
					{
						spawn2 = Instantiate(lightWhirl, transform.position, transform.rotation) as GameObject;
						spawn2.active = false;
						spawn2.transform.parent = transform;
						lightX = 10;
						lightOnce = true;
					}
					spawnNow = true;
				}
				if (count%lightX == 0 && spawnNow == true)
				{
					spawn2.transform.parent = drawings.transform;
					spawn2 = Instantiate(lightWhirl, transform.position, transform.rotation) as GameObject;
					spawn2.renderer.material = lightMat[Random.Range(0,3)];
					spawn2.transform.parent = transform;
					spawnNow = false;
					count = 0;
				}
			}//light section end
			
			if (gameMode == 5) //sumi section starts
			{
				// Same hold check as mode 4: any move over 0.1 on either axis resets the count.
				if (transform.position.x > sumiHoldPos.x)
				{
					if (transform.position.x - sumiHoldPos.x <= 0.1)
					{
						if (transform.position.y > sumiHoldPos.y)
						{
							if (transform.position.y - sumiHoldPos.y <= 0.1)
							{
								sumiHoldCount += 1;
							}
							else
							{
								sumiHoldCount = 0;
							}
						}
						else if (sumiHoldPos.y-transform.position.y <= 0.1)
						{
							sumiHoldCount += 1;
						}
						else
						{
							sumiHoldCount = 0;
						}
					}
					else
					{
						sumiHoldCount = 0;
					}
				}
				else if (sumiHoldPos.x-transform.position.x <= 0.1)
				{
					if (transform.position.y > sumiHoldPos.y)
					{
						if (transform.position.y - sumiHoldPos.y <= 0.1)
						{
							sumiHoldCount += 1;
						}
						else
						{
							sumiHoldCount = 0;
						}
					}
					else if (sumiHoldPos.y-transform.position.y <= 0.1)
					{
						sumiHoldCount += 1;
					}
					else
					{
						sumiHoldCount = 0;
					}
				}
				else
				{
					sumiHoldCount = 0;
				}

				if (sumiHoldCount == 0)
				{
					try
					{
						holdObj.SendMessage("stopAnimate");
					}
					catch{}
				}
				else if (sumiHoldCount == 80)
				{
					// After an 80-frame hold, a lotus is placed 10 units nearer on z, tilted by up
					// to 0.9 either way and scaled by 0.8 to 1.2.
					holdObj = Instantiate(lotusPrefab, transform.position + new Vector3(0,0,-10), transform.rotation) as GameObject;
					float holdAngle = Random.Range(-0.9f,0.9f);
					holdObj.transform.RotateAroundLocal(Vector3.forward,holdAngle);
					float holdRandom = Random.Range(-0.2f,0.2f);
					holdObj.transform.localScale = new Vector3(holdObj.transform.localScale.x*(1+holdRandom),holdObj.transform.localScale.y*(1+holdRandom), holdObj.transform.localScale.z*(1+holdRandom));
					holdObj.transform.parent = drawings.transform;
				}
				
				sumiHoldPos = transform.position;

				// Alternates pen-up and pen-down. After 20 to 59 frames, a stroke with one of
				// sumiBrush[0..3] is attached to the hand; after another 60 to 180 frames, it is
				// released into drawings.
				if (sumiInkChange == false)
				{
					if (sumiOnce == false)
					{
						int holdWait = Random.Range(20,60);
						sumiNewCount = count + holdWait;
						sumiOnce = true;
					}
					else
					{
						if (count == sumiNewCount)
						{
							spawn1 = Instantiate(sumiStroke, transform.position + new Vector3(0,0,15), transform.rotation) as GameObject;
							spawn1.transform.parent = transform;
							int holdBrush = Random.Range(0,4);
							spawn1.transform.renderer.material = sumiBrush[holdBrush];
							sumiOnce = false;
							sumiInkChange = true;
						}
					}
				}
				else
				{
					if (sumiOnce == false)
					{
						int holdWait = Random.Range(60,181);
						sumiNewCount = count + holdWait;
						sumiOnce = true;
					}
					else
					{
						if (count == sumiNewCount)
						{
							spawn1.transform.parent = drawings.transform;
							sumiOnce = false;
							sumiInkChange = false;
						}
					}
				}
						
				// The new splat scale (0.2 to 0.5) and delay (120 to 299) are set before the
				// modulo below runs, so sumiSplatDelay is never zero when it is used.
				if (spawnNow == false)
				{
					scaleRandom = Random.Range(0.2f,0.5f);
					sumiSplatDelay = Random.Range(120,300);
					spawnNow = true;
				}
				
				// count is not reset here, so a splat falls on the next multiple of the current
				// delay. After one at count 240, a new delay of 150 fires at 300, only 60 frames
				// later.
				if (count%sumiSplatDelay == 0)
				{
					objCounter += 1;
					GameObject spawn1;
					int randomBlob = Random.Range(0,5);
					GameObject chosenBlob = sumiSplats[randomBlob];
					int tempRandomX = Random.Range(-1,2);
					int tempRandomY = Random.Range(-1,2);
					
					spawn1 = Instantiate(chosenBlob, transform.position + new Vector3(tempRandomX,tempRandomY,15), transform.rotation) as GameObject;
					spawn1.transform.localScale = new Vector3(scaleRandom,scaleRandom,scaleRandom);
					spawn1.transform.parent = drawings.transform;
					// Names like "3l" chain each splat to the one before it for the same hand,
					// which it is then turned to face in the x-y plane.
					spawn1.name = objCounter.ToString()+handSuffix;
					
					if (objCounter != 1)
					{
						GameObject findObject;
						findObject = GameObject.Find((objCounter-1).ToString()+handSuffix);
						Vector3 target = new Vector3(findObject.transform.position.x, findObject.transform.position.y, spawn1.transform.position.z);
						spawn1.transform.LookAt(target,Vector3.forward);
					}
					spawnNow = false;
				}
			}
		}//created tracking object section end
	}
	
	/// <summary>
	/// Clears every timer and flag shared by the modes before setting gameMode, so a restarted mode
	/// begins from its first-pass behaviour and Update re-randomizes on its first frame.
	/// </summary>
	void startGen (int chosen)
	{
		sumiInkChange = false;
		sumiNewCount = 0;
		sumiOnce = false;
		lightX = 10;
		sumiHold = false;
		wX1 = 0;
		wX2 = 0;
		wY1 = 0;
		wY2 = 0;
		wType = 0;
		once = false;
		sumiHoldCount = 0;
		iceFilter.active = false;
		cursor.SendMessage("motionYes");
		maxMat = 0;
		lightOnce = false;
		spawnNow = false;
		gameMode = chosen;
		count = 0;
		objCounter = 0;
		// maxMat must not exceed the chosen array's length, because Update picks indices 0 to
		// maxMat-1: matGrowth needs 18 entries and matBalance 24.
		if (gameMode == 0)
		{
			matChosen = matGrowth;
			maxMat = 18;
		}
		else if (gameMode == 1)
		{
			matChosen = matBalance;
			maxMat = 24;
		}
		else if (gameMode == 2)
		{
			iceFilter.active = true;
			cursor.SendMessage("motionNo");
		}
		else if (gameMode == 3)
		{
			cursor.SendMessage("motionNo");
		}
		else if (gameMode == 4)
		{
			// Starts mode 4 with a non-emitting splat attached to the hand as the first slot.
			spawn1 = Instantiate(waterSplat[Random.Range(0,5)], transform.position + new Vector3(0,0,15), transform.rotation) as GameObject;
			spawn1.particleEmitter.emit = false;
			spawn1.transform.parent = transform;
			// spawn2 starts on the same placeholder, so StopGen before the first splat stops it.
			spawn2 = spawn1;
			sumiHoldPos = transform.position;
		}
		else if (gameMode == 5)
		{
			cursor.SendMessage("motionNo"); //sumi section start
			// Both slots point at prefabs until the first stroke is instantiated; sumiHoldPos
			// starts at the hand so the hold count begins from here.
			spawn1 = sumiStroke;
			spawn2 = sumiSplats[0];
			sumiHoldPos = transform.position;
		}
		else if (gameMode == 6)
		{
			// Mode 6 has no branch in Update; this single emitter just follows the hand until
			// StopGen.
			spawn1 = Instantiate(waterColourOld, transform.position + new Vector3(0,0,15), transform.rotation) as GameObject;
			spawn1.transform.parent = transform;
		}
		Debug.Log(maxMat.ToString());
		
		// Set last, so Update does nothing for a mode until its state is ready.
		started = true;
	}
	
	/// <summary>
	/// Ends painting and moves whatever is still on the hand into drawings so it stays in place,
	/// turning off emitters where the mode uses particles; it relies on gameMode still holding the
	/// mode set by startGen.
	/// </summary>
	void StopGen () 
	{
		started = false;
		if (gameMode == 2)
		{
			spawn2.transform.parent = drawings.transform;
		}
		else if (gameMode == 3)
		{
			spawn2.transform.parent = drawings.transform;
		}
		else if (gameMode == 4)
		{
			spawn1.particleEmitter.emit = false;
			spawn1.transform.parent = drawings.transform;
			spawn2.particleEmitter.emit = false;
			spawn2.transform.parent = drawings.transform;
		}
		else if (gameMode == 5)
		{
			// Before the first stroke spawn1 is still the sumiStroke prefab, which stays as it is.
			if (spawn1 != sumiStroke)
			{
				spawn1.transform.parent = drawings.transform;
			}
		}
		else if (gameMode == 6)
		{
			spawn1.particleEmitter.emit = false;
			spawn1.transform.parent = drawings.transform;
		}
	}
}
