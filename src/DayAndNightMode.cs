/*
 * At start, the skybox and the directional light intensity follow GameConstants.dayMode; values
 * other than "Day" or "Night" leave both as they are.
 */
using UnityEngine;

public class DayAndNightMode : MonoBehaviour {

	private Skybox skybox;

	public Material day;

	public Material night;

	public Light directionalLight;

	void Start () {

		if (GameConstants.dayMode == "Day") {

			RenderSettings.skybox = day;
			directionalLight.intensity = 1.7f;
		} else if (GameConstants.dayMode == "Night") {

			RenderSettings.skybox = night;
			directionalLight.intensity = 0f;
		}
	}
}
