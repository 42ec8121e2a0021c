/*
 * Raises the camera in fixed steps toward a target height that JellyCube increases by 2.6 per
 * scored landing. At start it also picks one of two colour themes for the background, fog and pod
 * materials. water clears cameraActive when the cube drowns, which freezes the camera.
 */
using UnityEngine;

public class cameraFollow : MonoBehaviour {
	public float yPos;

	Vector3 newPos;

	public Material podMaterial1;
	public Material podMaterial2;
	public Material podMaterial3;
	public Material jellyCubeMeterial;

	public int colorRandom;

	UnityEngine.UI.Text coinsText;

	public bool cameraActive = true;

	// Use this for initialization
	void Start () {
		newPos = transform.position;
		yPos = 1.8f;

		// Integer Range excludes the upper bound, giving 0 or 1, which index the two-entry colour
		// arrays.
		colorRandom = Random.Range(0, 2);

		coinsText = GameObject.Find("coins").GetComponent<UnityEngine.UI.Text>();

		colorThePods();
	}
	
	// Update is called once per frame
	void Update () {
		if(cameraActive)
		{
			if (newPos.y < yPos) {
				// Steps of 0.1 per frame mean a 2.6 rise takes about 26 frames, and the last step
				// can overshoot yPos by less than 0.1.
				newPos.y += 0.1f;
			}
			transform.position = newPos;
		}
	}

	void colorThePods ()
	{
		Camera.main.backgroundColor = gameManager.cameraColor[colorRandom];
		RenderSettings.fogColor = gameManager.fogColor[colorRandom];
		podMaterial1.SetColor("_Color", gameManager.podsColor[colorRandom]);
		podMaterial1.SetColor("_RimColor", gameManager.podsColor[colorRandom]);
		podMaterial2.SetColor("_Color", gameManager.podsColor[colorRandom]);
		podMaterial2.SetColor("_RimColor", gameManager.podsColor[colorRandom]);
		podMaterial3.SetColor("_Color", gameManager.podsColor[colorRandom]);
		podMaterial3.SetColor("_RimColor", gameManager.podsColor[colorRandom]);
		coinsText.color = new Color32(255, 255, 255, 255);
	}
}
