/*
 * Drives the player cube during a run. A tap while grounded launches every spring-tagged body
 * upward, and landing on a pod stops them and rearms the jump. A first landing on a podColl pod
 * scores, raises the camera target, retags the pod and asks spawnObjects for the next pod and a
 * possible coin. The score is written to the score preference, which tapToPlay reads at game over,
 * and coins add to the saved total.
 */
using UnityEngine;
using System.Collections;

public class JellyCube : MonoBehaviour {
	public bool jumpActive = false;
	public bool mainMenuState = false;
	public GameObject[] springs;
	public GameObject jumpParticle;
	public GameObject collParticle;
	public UnityEngine.UI.Text scoreText;
	int score;
	Vector3 characterPos;
	// Use this for initialization
	void Start () {
		mainMenuState = true;
		this.jumpActive = true;
		Camera.main.GetComponent<tapToPlay>().updateCoins();
		PlayerPrefs.SetInt("score", 0);
		PlayerPrefs.Save();
	}
	
	// Update is called once per frame
	void Update () {
		characterPos = this.transform.position;
		// Refetched every frame so the array holds the spring-tagged objects present now,
		// including after tapToPlay sets the field to null.
		springs = GameObject.FindGameObjectsWithTag("springs");
		if(jumpActive)
		{
			if(Input.GetMouseButtonDown(0))
			{
				// Stays false until OnCollisionEnter sets it again, so a second tap in mid-air
				// does nothing.
				jumpActive = false;

				foreach (GameObject spring in springs)
				{
					spring.GetComponent<Rigidbody>().velocity = new Vector3 (0, gameManager.characterJumpForce, 0);
				}
			
				GameObject.Find("water").GetComponent<water>().playSounds(0);
				StartCoroutine(spawnJumpParticle());
			}
		}

	}

	void OnCollisionEnter (Collision coll)
	{
		if(coll.gameObject.tag == "podColl")
		{
			scoreText = GameObject.Find("score").GetComponent<UnityEngine.UI.Text>();

			jumpActive = true;
			foreach (GameObject spring in springs)
			{
				spring.GetComponent<Rigidbody>().velocity = new Vector3 (0, 0, 0);
			}

			GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);

			// 2.6 matches the vertical gap spawnObjects leaves between pods, so the camera rises
			// one pod per scored landing.
			Camera.main.GetComponent<cameraFollow>().yPos += 2.6f;

			// Retagging sends a later landing on this pod to the branch below, which rearms the
			// jump without scoring.
			coll.gameObject.tag = "oldPodColl";

			Camera.main.GetComponent<spawnObjects>().spawnPodsDelay();
			Camera.main.GetComponent<spawnObjects>().spawCoin();

			score++;
			scoreText.text = score.ToString();

			PlayerPrefs.SetInt("score", score);
			PlayerPrefs.Save();

			GameObject.Find("water").GetComponent<water>().playSounds(1);
			Instantiate(collParticle, characterPos, Quaternion.Euler(270, 0, 0));
		}
		else if(coll.gameObject.name == "StartPod" || coll.gameObject.tag == "oldPodColl")
		{
			jumpActive = true;
			foreach (GameObject spring in springs)
			{
				spring.GetComponent<Rigidbody>().velocity = new Vector3 (0, 0, 0);
			}

			GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);

			GameObject.Find("water").GetComponent<water>().playSounds(1);
			Instantiate(collParticle, characterPos, Quaternion.Euler(270, 0, 0));
		}
	}

	void OnTriggerEnter (Collider trig)
	{
		if(trig.gameObject.tag == "coin")
		{
			PlayerPrefs.SetInt("totalCoins", (PlayerPrefs.GetInt("totalCoins") + gameManager.coinsCount));
			PlayerPrefs.Save();

			Destroy(trig.gameObject);
			Camera.main.GetComponent<tapToPlay>().updateCoins();
			GameObject.Find("water").GetComponent<water>().playSounds(2);
		}
	}

	IEnumerator spawnJumpParticle ()
	{
		yield return new WaitForSeconds(.1f);

		// characterPos is read after the 0.1 s wait, so the particle appears 1.2 above where the
		// cube is then, not where the tap happened.
		Instantiate(jumpParticle, new Vector3(characterPos.x, characterPos.y  + 1.2f, characterPos.z), Quaternion.Euler(90, 0, 0));
	}
}
