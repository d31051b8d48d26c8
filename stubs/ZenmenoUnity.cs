// Stand-in for the ZenmenoUnity ad SDK: no ad service is reached; each request for ads is written
// to the console as one line.
using UnityEngine;

public class ZenmenoUnity {

	public static ZenmenoUnity instance = new ZenmenoUnity();

	public void ShowAds()
	{
		Debug.Log("ads: more games");
	}

	public void ShowExitAds()
	{
		Debug.Log("ads: exit");
	}
}
