/*
 * Runs a touch-driven drawing screen. Each frame with a touch, it casts a ray from the first touch
 * and acts on the hit object's name: it opens or closes panels, cycles ink materials, saves,
 * clears or quits. On the board, a brush object follows the finger, and holding it nearly still
 * spawns a lotus. The clicked flag blocks one-shot buttons from repeating until every touch lifts.
 * Finished brushes and lotuses are parented under Junk, so CLEAR can destroy them.
 */
using UnityEngine;

public class move : MonoBehaviour {

public Vector3 offSet;
bool clicked;
Ray ray;
RaycastHit hit;
public GameObject Spawner;
GameObject SpawnedObj;
public GameObject Junk;

public Material[] sumiMat;
private int curInk;
public GameObject inkPlane;
private bool gameStarted;

public GameObject pWelcome;
public GameObject pInstruction;
public GameObject pPause;
public GameObject pExit;
public GameObject pSuccess;
private bool drawn;
private GameObject lotusSpawn;
public GameObject lotusObj;
public GameObject drawBoard;
private int counter;
private Vector3 holdpos;
private float lotusOffset;
public GameObject menubtn;
public GameObject pausebtn;
public float percentageDifferenceAllowed;
// Use this for initialization
void Start () 
{
	if (Application.genuineCheckAvailable && !Application.genuine)
	 {
         Application.Quit();
     }
	// Each lotus uses a z offset 0.01 smaller than the last, so successive lotuses get distinct
	// depths; CLEAR resets it to -1.1.
	lotusOffset = -1.1f;
	counter = 0;
	gameStarted = false;
	drawn = false;
	curInk = 0;
	clicked = false;
	offSet = new Vector3(0, 0, -1);
	// This replaces any value set in the inspector.
	percentageDifferenceAllowed = 0.2f;
}



// Update is called once per frame
void Update () 
{
	// Escape closes the first open panel in the order pause, exit, success; if none is open and
	// the welcome panel is gone, it opens the exit prompt.
	if(Input.GetKeyDown(KeyCode.Escape))
	{
		if(pPause.active == true)
		{
			pPause.SetActiveRecursively(false);
		}
		else if(pExit.active == true)
		{
			pExit.SetActiveRecursively(false);
		}
		else if(pSuccess.active == true)
		{
			pSuccess.SetActiveRecursively(false);
		}
		else if(pWelcome.active == false)
		{
			pExit.SetActiveRecursively(true);
		}
		
	}
	else if(Input.GetKeyDown(KeyCode.Menu))
		{
			if(!pInstruction.active && !pWelcome.active && !pPause.active && !pExit.active)
				pPause.SetActiveRecursively(true);
		}
	
	if(Input.touchCount>0)
		{
			if(!gameStarted)
			{
				// The first touch only dismisses the welcome panel, and setting clicked keeps that
				// same held touch from also pressing a button.
				pWelcome.SetActiveRecursively(false);
				gameStarted = true;
				clicked = true;
			}
			else
			{
		ray = Camera.main.ScreenPointToRay(new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,0));
		
		if(Physics.Raycast(ray,out hit))
		{		
			if(hit.transform.name=="DRAW")
				{
					
					if(!clicked)
					{
						
					pInstruction.SetActiveRecursively(false);
					pausebtn.active = true;
					menubtn.active = true;

					}
				}
				
			else if(hit.transform.name=="INK")
				{
					
					if(!clicked)
					{
					curInk++;
					// Ink cycles through indices 0 to 4, so sumiMat needs at least five materials.
					if(curInk==5)
						curInk=0;
					inkPlane.renderer.material = sumiMat[curInk];
					clicked = true;
					}
				}
			if(hit.transform.name=="DRAWBOARD")
				{
					if(!drawn )
					{
						
						holdpos = hit.point;

						counter = 0;
						SpawnedObj = Instantiate(Spawner,hit.point+offSet,drawBoard.transform.rotation)as GameObject;
						SpawnedObj.renderer.material = sumiMat[curInk];
						drawn = true;
					}
					else
					{
						SpawnedObj.transform.position = hit.point+offSet;
						Vector3 drift = hit.point - holdpos;


						// The tolerance grows with the hit point's distance from the world origin:
						// a hit at (10, 0, 0) with 0.2 allows a drift of 2 (squared 4).
						if(drift.sqrMagnitude<=(hit.point*percentageDifferenceAllowed).sqrMagnitude)
						{
							// Counting only happens while the menu button is shown, which DRAW
							// turns on.
							if(menubtn.active)
								counter++;
						}

						else
						{
							// Moving beyond the tolerance freezes the current lotus, hands it to
							// Junk and restarts the hold from here.
							if(lotusSpawn != null)
							{
								lotusSpawn.SendMessage("stopAnimate");
								lotusSpawn.transform.parent = Junk.transform;
							}
							holdpos = hit.point;
							counter = 0;
						}
						 // Equality means one lotus per still hold, since counter keeps rising
						 // past 15; the brush is hidden when the lotus appears.
						 if(counter==15)
						{
							lotusSpawn = Instantiate(lotusObj,hit.point+ new Vector3(0,0,lotusOffset),drawBoard.transform.rotation)as GameObject;
							 lotusOffset-=0.01f;
							float size = Random.Range(.5f, .7f);
							lotusSpawn.transform.Rotate(Vector3.up,Random.Range(-60,60));
  							lotusSpawn.transform.localScale = new Vector3(size, 1, size);
							SpawnedObj.renderer.enabled = false;
						}
						if(Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
						{
							if(lotusSpawn != null)
							{
								lotusSpawn.SendMessage("stopAnimate");
								lotusSpawn.transform.parent = Junk.transform;
							}
							counter = 0;
						}
					
					}
					
				}
			   
			else if(hit.transform.name=="SAVE")
				{
					
					if(!clicked)
					{
					menubtn.active = false;
					pausebtn.active = false;
					gameObject.SendMessage("captureSS");
					clicked = true;
					}
					
				}
			else if(hit.transform.name=="CLEAR")
				{
					// Junk holds every released brush stroke and lotus.
					foreach(Transform child in Junk.transform)
					{
						Destroy(child.gameObject);
					}
					lotusOffset = -1.1f;
					pPause.SetActiveRecursively(false);
				}
			else if(hit.transform.name=="YES")
				{
					Application.Quit();
				}
			else if(hit.transform.name=="NO")
				{
					pExit.SetActiveRecursively(false);
				}
			else if(hit.transform.name=="BACK")
				{
					pSuccess.SetActiveRecursively(false);
					menubtn.active = true;
					pausebtn.active = true;
				}
			else if(hit.transform.name=="CLOSE")
				{
					if(pPause.active == true)
					{
						pPause.SetActiveRecursively(false);
					}
					else if(pExit.active == true)
					{
						pExit.SetActiveRecursively(false);
					}
					else if(pSuccess.active == true)
					{
						pSuccess.SetActiveRecursively(false);
					}
				}
			else if(hit.transform.name=="MENUBTN")
				{
					pPause.SetActiveRecursively(true);
				}
			else if(hit.transform.name=="PAUSEBTN")
				{
					pExit.SetActiveRecursively(true);
				}
		}
			}
	}
	
	else 
		{
			// With no touch, the debounce is reset, and a live brush is moved under Junk so the
			// next board touch spawns a new one.
			clicked = false;
			holdpos = new Vector3(0,0,0);
			if(drawn)
			{
				SpawnedObj.transform.parent = Junk.transform;
				drawn = false;
			}
		}
}
}
