using UnityEngine;

/// <summary>
/// Engine effects of the survey ship: the main thrusters while cruising, the lift thrusters while
/// taking off and landing; the engine lights are on while any thruster runs.
/// </summary>
public class SurveyShipFXController : MonoBehaviour {

	public ParticleSystem[] mainThrusters;
	public ParticleSystem[] liftThrusters;
	public Light[] engineLights;
	/// <summary>
	/// Seconds the lift thrusters keep firing once the landing effect starts.
	/// </summary>
	public float landingFXTime = 1f;

	public void CruiseFX() {
		SetThrusters(mainThrusters, true);
		SetThrusters(liftThrusters, false);
		SetLights(true);
	}

	public void TakeOffFX() {
		CancelInvoke("EnginesOff");
		SetThrusters(mainThrusters, false);
		SetThrusters(liftThrusters, true);
		SetLights(true);
	}

	public void LandFX() {
		SetThrusters(mainThrusters, false);
		SetThrusters(liftThrusters, true);
		SetLights(true);
		Invoke("EnginesOff", landingFXTime);
	}

	void EnginesOff() {
		SetThrusters(liftThrusters, false);
		SetLights(false);
	}

	protected void SetThrusters(ParticleSystem[] thrusters, bool on) {
		foreach(ParticleSystem thruster in thrusters) {
			if(on) {
				thruster.Play();
			} else {
				thruster.Stop();
			}
		}
	}

	protected void SetLights(bool on) {
		foreach(Light engineLight in engineLights) {
			engineLight.enabled = on;
		}
	}
}
