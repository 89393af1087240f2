/*
 * Invokes OnRefresh each time more than time seconds have passed, but only while a user is logged
 * in.
 */
using UnityEngine;
using UnityEngine.Events;

public class Refresher : MonoBehaviour
{

	public float time;
	float tick;
	public UnityEvent OnRefresh;

	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		// The timer keeps counting while logged out, so once time has passed the refresh fires on
		// the first frame after login.
		if (tick > time)
		{
			if (LoginHandler.Logged)
			{
				tick = 0;
				OnRefresh.Invoke();
			}
		}
		tick += Time.deltaTime;
	}
}
