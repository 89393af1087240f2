/*
 * Holds an invite text field; the set, accept and refuse methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class Invite : MonoBehaviour {

	public Text txtInvite;

	public void SetInvite(){

	}

	public void Accept(){
		
	}

	public void Refuse(){
		
	}
}
