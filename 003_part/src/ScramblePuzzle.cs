/*
 * Shows a puzzle UI loaded from an asset bundle. Enabling hides the avatar, turns on PuzzleCamera
 * and requests RS_DATA/ plus Unity3dDataFile, and the load callback instantiates the UI prefab
 * under this object. Disabling destroys that UI and shows the avatar again, but only if the UI was
 * created. Back hides the camera and this object; Done loads _LoadLevel with the avatar starting
 * at _StartMarker.
 */
using UnityEngine;

public class ScramblePuzzle : MonoBehaviour
{
	public const string BundlePrefix = "RS_DATA/";
	public const string UiPrefab = "PfUiScramblePuzzle";

	public GameObject PuzzleCamera;
	public AssetBundle PuzzleAssetBundle = null;
	public string Unity3dDataFile = null;
	public string _StartMarker = "";
	public string _LoadLevel = "";
	
	private GameObject mUiGameObject = null;

 	private void Start()
	{
	}
	
	private void OnEnable()
	{
		AvAvatar.SetActive(false);
		PuzzleCamera.active = true;
        RsResourceManager.Load(BundlePrefix + Unity3dDataFile, new RsResourceEventHandler(EventHandlerBundle));
	}
	
	private void EventHandlerBundle(string url, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
		if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
			PuzzleAssetBundle = ((RsBundle)inObject).pAssetBundle;
			
			mUiGameObject = (GameObject) GameObject.Instantiate(PuzzleAssetBundle.Load(UiPrefab));
			mUiGameObject.transform.parent = transform;
        }
    }
	
	private void OnDisable()
	{
		if (mUiGameObject != null)
		{
			AvAvatar.SetActive(true);
			Destroy( mUiGameObject );
		}
	}
	
	private void OnBackClicked()
	{
		PuzzleCamera.active = false;
		gameObject.active = false;
	}
	
	private void OnDoneClicked()
	{
		AvAvatar.pStartLocation = _StartMarker;
		RsResourceManager.LoadLevel(_LoadLevel);
	}
}
