/*
 * Swaps Unity's global fog and ambient light for this component's values, saving the scene's
 * previous settings so Restore can put them back.
 */
using UnityEngine;

public class GrFog : MonoBehaviour {
	public Color _fogColor;
	
	public float _fogDensity;
	public Color _ambientLight;
	
	bool old_fog;
	Color old_fogColor;
	float old_fogDensity;
	Color old_ambientLight;
	
	public void Activate () {
		// A second Activate before Restore snapshots this component's own values instead of the
		// scene's earlier ones.
		old_fog = RenderSettings.fog;
		old_fogColor = RenderSettings.fogColor;
		old_fogDensity = RenderSettings.fogDensity;
		old_ambientLight = RenderSettings.ambientLight;
		
		RenderSettings.fog = true;
		RenderSettings.fogColor = _fogColor;
		RenderSettings.fogDensity = _fogDensity;
		RenderSettings.ambientLight = _ambientLight;
	}
	
	public void Restore () {
		RenderSettings.fog = old_fog;
		RenderSettings.fogColor = old_fogColor;
		RenderSettings.fogDensity = old_fogDensity;
		RenderSettings.ambientLight = old_ambientLight;
	}
}
