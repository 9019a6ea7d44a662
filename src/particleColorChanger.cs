/*
 * Pushes each entry's gradient into the colour-over-lifetime module of its particle systems every
 * frame, also in edit mode so changes show in the editor.
 */
using UnityEngine;



[ExecuteInEditMode]
public class particleColorChanger : MonoBehaviour {

	[System.Serializable]
	public class colorChange{
		public string Name;
		public ParticleSystem[] colored_ParticleSystem;
		public Gradient customer_Gradient;
	}

	public colorChange[] colorChangeList;

	// Update is called once per frame
	void Update () {

		for(int i = 0; i < colorChangeList.Length; i++){
			for(int j = 0; j < colorChangeList[i].colored_ParticleSystem.Length; j++){
				// The module is a struct view; setting color on this copy still writes through to
				// the particle system.
				var col =  colorChangeList[i].colored_ParticleSystem[j].colorOverLifetime;
				col.color = colorChangeList[i].customer_Gradient;

			}
		}
	}
}
