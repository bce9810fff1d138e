using UnityEngine;

public class KRotate : MonoBehaviour 
{
	public Vector3 speed = Vector3.zero;

	protected Vector3 tmp = Vector3.zero;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateTime(Time.deltaTime);
	}

	protected void UpdateTime(float dt)
	{
		// Speed is degrees per second on each axis; scaling by dt keeps rotation independent of
		// frame rate.
		tmp.x = speed.x *dt;
		tmp.y = speed.y *dt;
		tmp.z = speed.z *dt;
		transform.Rotate(tmp.x,tmp.y,tmp.z);
	}
}
