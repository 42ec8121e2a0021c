/*
 * Switches between main menu, play and game over. Start finds the scene objects and holds the
 * cube, water and first pod still. startGame then turns the centred character into the player,
 * destroys the others and hands control from choseChracter to JellyCube. When water sets gameOver,
 * Update shows the game-over menu, stores a new best score and then disables this component, so
 * that work runs once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class tapToPlay : MonoBehaviour {
	public GameObject mainMenu;
	public GameObject gameMenu;
	public GameObject gameOverMenu;

	public GameObject jellyCube;
	public GameObject water;
	public GameObject firstPod;
	public GameObject deadParticles;

	public bool gameOver;

	public UnityEngine.UI.Text highScore;
	public UnityEngine.UI.Text score;

	public GameObject[] characters;

	public List<GameObject> jelly;

	Vector3 characterPos;

	// Use this for initialization
	void Start () {
		highScore = GameObject.Find("bestScore").GetComponent<UnityEngine.UI.Text>();
		score = GameObject.Find("gameOverScore").GetComponent<UnityEngine.UI.Text>();

        water = GameObject.Find("water");
		jellyCube = GameObject.FindGameObjectWithTag("jellyCube");

		mainMenu = GameObject.Find("mainMenu");

		gameMenu = GameObject.Find("gameMenu");

		gameOverMenu = GameObject.Find("gameOverMenu");

		// Disabled so neither the cube nor the water moves while the menu shows; startGame enables
		// both.
		jellyCube.GetComponent<JellyCube>().enabled = false;
		this.water.GetComponent<water>().enabled = false;

		firstPod.GetComponent<Animator>().enabled = false;

		mainMenu.SetActive (true);

		gameMenu.SetActive (false);

		gameOverMenu.SetActive(false);

		gameOver = false;

		updateCoins();
	}
	
	// Update is called once per frame
	void Update () {
		if(gameOver)
		{
			gameMenu.SetActive (false);
			
			gameOverMenu.SetActive (true);
			
			// score holds the value JellyCube saved on each scored landing.
			if(PlayerPrefs.GetInt("highScore") < PlayerPrefs.GetInt("score"))
			{
				PlayerPrefs.SetInt("highScore", PlayerPrefs.GetInt("score"));
				PlayerPrefs.Save();
			}
			score.text = PlayerPrefs.GetInt("score").ToString();
			highScore.text = PlayerPrefs.GetInt("highScore").ToString();
			
			this.GetComponent<tapToPlay>().enabled = false;
		}
	}

	public void updateCoins ()
	{
		GameObject.Find("coins").GetComponent<UnityEngine.UI.Text>().text = PlayerPrefs.GetInt("totalCoins").ToString();
	}

	public void startGame ()
	{
		characters = GameObject.FindGameObjectsWithTag("jellyCube");

		foreach(GameObject character in characters)
		{
			// choseChracter sets this flag while the locked placeholder is centred, so then no
			// character is started or destroyed.
			if(!Camera.main.GetComponent<choseChracter>().startGame)
			{
				if(character.transform.position.x == 0)
				{	
					GameObject.Find("water").GetComponent<water>().jellyCube = character.gameObject;
					jellyCube = character.gameObject;
					jellyCube.GetComponent<JellyCube>().enabled = true;
					
					mainMenu.SetActive (false);
					
					this.water.GetComponent<water>().enabled = true;
					
					firstPod.GetComponent<Animator>().enabled = true;
					
					gameMenu.SetActive (true);


					// colorRandom is 0 or 1, so only the first two jellyCubeColor entries are
					// used.
					GameObject.Find("score").GetComponent<UnityEngine.UI.Text>().color = gameManager.jellyCubeColor[Camera.main.GetComponent<cameraFollow>().colorRandom];
					Camera.main.GetComponent<choseChracter>().enabled = false;
					
					// choseChracter.Start reads this name to centre the same character next time.
					PlayerPrefs.SetString("chosenCharacter", character.gameObject.name);
					PlayerPrefs.Save();
				}
				else
				{
					characterPos = character.transform.position;
					Destroy(character.gameObject);
					Instantiate(deadParticles, characterPos, Quaternion.Euler(270, 0, 0));
				}
			}
		}
		// Clears springs on the chosen character; a tag lookup could return one destroyed this
		// frame, since Destroy is deferred. JellyCube.Update looks them up again.
		jellyCube.GetComponent<JellyCube>().springs = null;
	}
}
