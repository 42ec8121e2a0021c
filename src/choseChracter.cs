/*
 * Runs the main-menu character picker. Characters and a locked placeholder named
 * questionMark(Clone) sit in a row 1.5 apart, and the object at x = 0 is the current choice. Start
 * builds the row from the character preference and slides it so the last played character is
 * centred. A tap slides the row, buys the centred placeholder, or, when it hits no collider and no
 * UI, asks tapToPlay to start. CheckJellys must rebuild jelly whenever characters are added or
 * removed, because taps are matched against it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class choseChracter : MonoBehaviour {
	public GameObject lockedCharacter;
	public GameObject tapTopPlay;
	public GameObject unlockCharacter;
	
	public GameObject[] characterJelly;
	
	public GameObject[] characters;
	public float xPos;

	public bool startGame;

	public int x;
	public int i;

	RaycastHit hit;
	Ray ray;

	public List<GameObject> jelly;
	
	// Use this for initialization
	void Start () {
		
		unlockCharacter.SetActive(false);

		// The character preference counts bought characters, 0 to 3. Each case places that many
		// from characterJelly and, below 3, puts the placeholder in the next slot.
		if(PlayerPrefs.GetInt("character") == 0)
		{
			Instantiate (lockedCharacter, new Vector3(1.5f, 0.7f, 5.7f), Quaternion.Euler(-90, -180, 0));
		}
		else if(PlayerPrefs.GetInt("character") == 1)
		{
			Instantiate (characterJelly[PlayerPrefs.GetInt("character")], new Vector3(1.5f, 0.7f, 5.7f), Quaternion.Euler(0, -180, 0));
			Instantiate (lockedCharacter, new Vector3(3f, 0.7f, 5.7f), Quaternion.Euler(-90, -180, 0));
		}
		else if(PlayerPrefs.GetInt("character") == 2)
		{
			Instantiate (characterJelly[PlayerPrefs.GetInt("character") - 1], new Vector3(1.5f, 0.7f, 5.7f), Quaternion.Euler(0, -180, 0));
			Instantiate (characterJelly[PlayerPrefs.GetInt("character")], new Vector3(3f, 0.7f, 5.7f), Quaternion.Euler(0, -180, 0));
			Instantiate (lockedCharacter, new Vector3(4.5f, 0.7f, 5.7f), Quaternion.Euler(-90, -180, 0));
		}
		else if(PlayerPrefs.GetInt("character") == 3)
		{
			Instantiate (characterJelly[PlayerPrefs.GetInt("character") - 2], new Vector3(1.5f, 0.7f, 5.7f), Quaternion.Euler(0, -180, 0));
			Instantiate (characterJelly[PlayerPrefs.GetInt("character") - 1], new Vector3(3f, 0.7f, 5.7f), Quaternion.Euler(0, -180, 0));
			Instantiate (characterJelly[PlayerPrefs.GetInt("character")], new Vector3(4.5f, 0.7f, 5.7f), Quaternion.Euler(0, -180, 0));
		}

		jelly = new List<GameObject>();

		CheckJellys();
		
		xPos = 0;
		
		jelly.Clear();
		
		characters = GameObject.FindGameObjectsWithTag("jellyCube");
		
		foreach(GameObject character in characters)
		{
			jelly.Add(character);
		}
		// Leaves i at the index of the saved name, or at jelly.Count when none matches, which
		// skips the loop below.
		for(i = 0; i < jelly.Count; i++)
		{			
			if(jelly[i].gameObject.name == PlayerPrefs.GetString("chosenCharacter"))
			{
				break;
			}
		}

		// Shifts the whole row one slot left per pass until the chosen one is centred. For
		// example, a saved character at x = 3 takes two passes: 3 to 1.5 to 0.
		while(i < jelly.Count && jelly[i].transform.position.x != 0)
		{
			for(int j = 0; j < jelly.Count; j++)
			{
				jelly[j].transform.position = new Vector3(jelly[j].transform.position.x - 1.5f, jelly[j].transform.position.y, jelly[j].transform.position.z);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if(Input.GetMouseButtonDown(0))
		{			 
			if(Physics.Raycast(ray, out hit))
			{				
				if(hit.collider != null)
				{			
					if(jelly.Contains(hit.collider.gameObject))
					{	
				
						// A purchase needs the placeholder centred and at least characterPrice
						// coins. With 100 coins at price 100, the total drops to 0 and the count
						// rises by one; the new character takes the placeholder's slot, and the
						// placeholder moves one slot right.
						if(hit.collider.transform.position.x == 0 && hit.collider.gameObject.name == "questionMark(Clone)"
							&& PlayerPrefs.GetInt("character") <= 3 && PlayerPrefs.GetInt("totalCoins") >= gameManager.characterPrice)
						{
							PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - gameManager.characterPrice);
							Camera.main.GetComponent<tapToPlay>().updateCoins();
							PlayerPrefs.SetInt("character", PlayerPrefs.GetInt("character") + 1);
							PlayerPrefs.Save();

							Instantiate (characterJelly[PlayerPrefs.GetInt("character")], new Vector3(hit.collider.transform.position.x, 0.7f, 5.7f), Quaternion.identity);
							hit.collider.transform.position = new Vector3(hit.collider.transform.position.x + 1.5f, hit.collider.transform.position.y, hit.collider.transform.position.z);
							CheckJellys();
						}
						else
						{
							MoveJellys();
						}
					}
				}
			}
			else
			{
				if(!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
				{
					Camera.main.GetComponent<tapToPlay>().startGame();
				}
			}
		}
		
		// With three bought there is nothing left to sell, so the placeholder is removed and the
		// list refreshed.
		if(PlayerPrefs.GetInt("character") >= 3)
		{
			Destroy(GameObject.Find("questionMark(Clone)"));
			CheckJellys();
		}


		foreach(GameObject character in jelly)
		{
			if(character.transform.position.x == 0)
			{
				if(character.gameObject.name != "questionMark(Clone)")
				{
					startGame = false;
					tapTopPlay.SetActive(true);
					unlockCharacter.SetActive(false);
				}
				else
				{
					// True marks the centred object as locked, and tapToPlay.startGame does
					// nothing while it is set.
					startGame = true;
					tapTopPlay.SetActive(false);
					unlockCharacter.SetActive(true);
				}
			}
		}
	}

	public void CheckJellys ()
	{
		jelly.Clear();
		
		characters = GameObject.FindGameObjectsWithTag("jellyCube");
		
		foreach(GameObject character in characters)
		{
			jelly.Add(character);
		}
	}

	void MoveJellys ()
	{
		Vector3 screenPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);

		if(hit.collider.transform.position.x != 0)
		{
			// The tapped half of the screen sets the direction: a tap right of centre moves the
			// whole row one slot left.
			if(screenPos.x > 0.5f)
			{
				xPos += -1.5f;
			}
			else if(screenPos.x < 0.5f)
			{
				xPos += 1.5f;
			}
			
			foreach(GameObject character in jelly)
			{
				character.transform.position = new Vector3(character.transform.position.x + xPos, 0.535f, 5.7f);
			}
			xPos = 0;
		}
		else if(hit.collider.transform.position.x == 0)
		{
			// Characters keep their slots, so the tapped one's number is the count to its left.
			PlayerPrefs.SetInt("selectedCharacter", jelly.FindAll(character => character.transform.position.x < 0).Count);
			PlayerPrefs.Save();
		}
	}
}
