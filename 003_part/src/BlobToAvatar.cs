using UnityEngine;

/// <summary>
/// This script dynamically generates the shadow for the attached object.
/// </summary>
public class BlobToAvatar : MonoBehaviour {
	
	// the quality level from last frame
	private QualityLevel lastLevel;
	// the projector component that generates the blob shadow
	private Projector projector;
	
	/// <summary>
	/// "Start" is a Unity method that runs when
	/// the attached object is instanciated. The "Start" method is a 
	/// built-in Unity method. 
	/// This method handles the component of the object, sets the lastLevel variable, and calls the GenerateShadow method.
	/// </summary>
	void Start () {
        // Start needs an active object named PfAvatar. Its child renderers are the ones
        // GenerateShadow switches.
        transform.parent = GameObject.Find("PfAvatar").transform;
		this.projector = transform.GetComponent(typeof(Projector)) as Projector;
        lastLevel = QualitySettings.currentLevel;
      	GenerateShadow();
	}
	
	/// <summary>
	/// Update is called once per frame
	/// It checks to see if the quality level has changed
	/// if it has, the GenerateShadow method is called again.
	/// </summary>
	void Update () {
      	// Comparing against the last level means the renderer walk runs only when quality changes,
      	// not every frame.
      	if(QualitySettings.currentLevel != lastLevel){
      		GenerateShadow();
      	} 
      	
    
	}
	
	/// <summary>
	/// This method checks the current quality level and generates the shadow.
	/// if the shadow is created on a low quality level, the projector component is enabled. 
	/// See the Unity reference for a description of quality levels. 
	/// </summary>
	private void GenerateShadow(){
		// The two modes exclude each other. Below Good, the projector blob replaces real shadows;
		// otherwise real shadows return and the blob is hidden, so the avatar never shows both.
		if (QualitySettings.currentLevel < QualityLevel.Good)
		{
			foreach(Renderer childRenderer in transform.parent.GetComponentsInChildren(typeof(Renderer)))
			{
				childRenderer.castShadows = false;
			}
			projector.enabled = true;
		}
		else
		{
			foreach(Renderer childRenderer in transform.parent.GetComponentsInChildren(typeof(Renderer)))
			{
				childRenderer.castShadows = true;
			}
			projector.enabled = false;
		}
        // Recording the level here stops Update from calling this again until the level changes
        // once more.
        lastLevel = QualitySettings.currentLevel;
	}
	
}
