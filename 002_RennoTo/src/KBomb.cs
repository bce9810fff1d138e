using UnityEngine;
using RennoTo;

public class KBomb : MonoBehaviour 
{
	public float time=2;
	public bool delete;

	private void DoBomb(){
		if(delete)
		{
			DestroyObject(gameObject);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	void OnEnable(){
		// Each enable schedules one more DoBomb call, time seconds later.
		Invoke ("DoBomb", time);
	}
}
