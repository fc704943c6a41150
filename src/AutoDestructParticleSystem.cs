/*
 * Every half second after enabling, checks whether the particle system is still alive, then
 * deactivates or destroys its GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestructParticleSystem : MonoBehaviour {

	public	bool	OnlyDeactivate;
	void OnEnable () { StartCoroutine ("CheckIfAlive"); }
	IEnumerator CheckIfAlive() { 
	    // IsAlive(true) also counts child particle systems, so the loop ends only once the
	    // children have finished too.
	    do { yield return new WaitForSeconds (0.5f); } 
	    while (GetComponent<ParticleSystem>().IsAlive (true));
	    if (OnlyDeactivate) 
	    	gameObject.SetActive(false);
	    else
	    	Destroy(this.gameObject);
	}
}
