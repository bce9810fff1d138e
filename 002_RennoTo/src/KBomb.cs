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
		// Each enable drops any earlier DoBomb call and schedules one, time seconds later.
		CancelInvoke ("DoBomb");
		Invoke ("DoBomb", time);
	}
}
