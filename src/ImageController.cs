/*
 * Shows the particle object when the MyPaths component on the same object reports its own car name
 * at its location. Sets the effect objects inactive on reset and plays a sparkle burst with sound.
 * The check reruns on every enable.
 */
using UnityEngine;

public class ImageController : MonoBehaviour {

	public GameObject BigCircle;
	public GameObject CirleSunParticle;
	public GameObject sparkles;
	
	void OnEnable()
	{
		CheckImage ();
	}

	public void CheckImage(){
		if (BigCircle != null) {
			if (GetComponent<MyPaths> ().MyCarName.Equals(GetComponent<MyPaths> ().CarNameAtMyLoc)) {
				CirleSunParticle.SetActive (true);
			} else {
				CirleSunParticle.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Unity also calls a method with this name in the editor when the component is added or reset.
	/// </summary>
	public void Reset()
	{
		if (BigCircle != null) {
			BigCircle.SetActive (false);
		}


		if(CirleSunParticle != null){
			CirleSunParticle.SetActive (false);
		}

		if (sparkles != null) {
			sparkles.SetActive (false);
		}
	}

	public void PlaySparklesEffect()
	{
		sparkles.SetActive (true);
		if (SoundController.IsSoundActive ()) {
			SoundController.SharedController ().PlaySparklesBurstSound ();
		}
	}
}
