/*
 * Builds the level upward. Each spawnPods call waits 0.7 s, places a pod 2.6 above lastPod and
 * makes it the new lastPod. Every third pod triggers a wall section 15 above the previous one.
 * lastPod and lastWalls must refer to scene objects before the first call, since both are
 * dereferenced.
 */
using UnityEngine;
using System.Collections;

public class spawnObjects : MonoBehaviour {
	public GameObject walls;
	public GameObject pod1;
	public GameObject pod2;

	public GameObject lastPod;
	public GameObject lastWalls;

	public GameObject coin;

	int podCount;
	int podsRandom;
	
	// Use this for initialization
	void Start () {
		podCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(podCount >= 3)
		{
			lastWalls = Instantiate (walls, new Vector3 (0, lastWalls.transform.position.y + 15, 6.7f), Quaternion.identity);
			podCount = 0;
		}
	}

	//Coin
	public void spawCoin ()
	{
		// Integer Range excludes 11, so 5 comes up about once in eleven calls.
		if(Random.Range(0, 11) == 5)
		{ 
			Instantiate (coin, new Vector3 (0, lastPod.transform.position.y + 8.3f, 5.8f), Quaternion.Euler(-90, 0, 0));
		}
	}
	
	public void spawnPodsDelay ()
	{
		StartCoroutine(spawnPods());
	}
	
	IEnumerator spawnPods () {
		yield return new WaitForSeconds(.7f);
		podsRandom = Random.Range(0, 5);
		// Range(0, 5) yields 0 to 4, so pod1 is chosen four times in five and pod2 once.
		switch (podsRandom)
		{
		case 0:
		case 1:
		case 2:
		case 3:
			lastPod = Instantiate (pod1, new Vector3 (0, lastPod.transform.position.y + 2.6f, 5.8f), Quaternion.identity);
			lastPod.GetComponent<Animator>().speed = gameManager.pod1AnimationSpeed[Random.Range(0, 4)];
			podCount += 1;
			break;
		case 4:
			lastPod = Instantiate(pod2, new Vector3(0, lastPod.transform.position.y + 2.6f, 5.8f), Quaternion.identity);
			lastPod.GetComponent<Animator>().speed = gameManager.pod2AnimationSpeed[Random.Range(0, 3)];
			podCount += 1;
			break;
		}
	}
}
