/*
 * Moves the rising water and plays sound effects by index: 0 jump, 1 landing, 2 coin and 3 death,
 * so sounds needs at least four clips. Touching the jellyCube-tagged player ends the run: rising
 * stops, the camera freezes, the cube is destroyed with particles and tapToPlay.gameOver is set.
 */
using UnityEngine;

public class water : MonoBehaviour {
	public GameObject jellyCube;
	public GameObject mainCamera;
	public GameObject deadParticles;
	public GameObject gameOverMenu;

	public AudioClip[] sounds;

	bool waterUp = true;

	Vector3 jellyCubePos;



	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(waterUp)
		{
			if(jellyCube.transform.position.y - transform.position.y > 2.5f)
			{
				gameManager.waterSpeed = 250 * Time.deltaTime;
			}
			else
			{
				gameManager.waterSpeed = 1.25f;
				
				// Within 2.5 units of the cube, the water rises at a steady 1.25 per second.
				GetComponent<Rigidbody>().velocity = new Vector3(0, gameManager.waterSpeed, 0);
			}
		}
		else
		{
			GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	void OnCollisionEnter (Collision coll)
	{
		if(coll.gameObject.tag == "jellyCube")
		{
			jellyCubePos = new Vector3(0, jellyCube.transform.position.y, 5.58f);

			waterUp = false;

			mainCamera.GetComponent<cameraFollow>().cameraActive = false;

			jellyCube.GetComponent<JellyCube>().enabled = false;

			Destroy(coll.gameObject);
			
			Instantiate(deadParticles, jellyCubePos, Quaternion.Euler(270, 0, 0));
			Camera.main.GetComponent<tapToPlay>().gameOver = true;
			GetComponent<AudioSource>().PlayOneShot(sounds[3]);
		}
	}
	
	public void playSounds (int x)
	{
		GetComponent<AudioSource>().PlayOneShot(sounds[x]);
	}
}
