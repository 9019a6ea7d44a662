/*
 * On hitting an object on layer 8, turns off its collider and gravity so the object sinks slowly
 * under a constant force.
 */
using UnityEngine;

public class TurretBurry : MonoBehaviour {

		void OnCollisionEnter(Collision Col){
		if(Col.gameObject.layer == 8){
		GetComponent<Rigidbody>().isKinematic = true;  
		GetComponent<Collider>().enabled=false;
		GetComponent<Rigidbody>().isKinematic = false; 
		GetComponent<Rigidbody>().useGravity = false; 
		GetComponent<Rigidbody>().mass = 0.00000001f; 
		gameObject.AddComponent<ConstantForce>(); 
		// A force of -1e-8 on a mass of 1e-8 gives a steady downward acceleration of 1 m/s².
		GetComponent<ConstantForce>().force = new Vector3(0,-0.00000001f,0);
		}
	}
}
