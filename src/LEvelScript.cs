using UnityEngine;

public class LEvelScript : MonoBehaviour {

	public GameObject Player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void hitBtnClick(){
		Player.GetComponent<Animator> ().SetBool ("Sword",true);
		// Invoke finds Attack by name, so renaming Attack breaks this only at runtime.
		Invoke ("Attack", 2f);

	}

	void Attack()
	{
		Player.GetComponent<Animator> ().SetBool ("Attack1",true);



	}
	void AnimFalse()
	{

	}




}
