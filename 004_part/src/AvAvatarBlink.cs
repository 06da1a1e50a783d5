/*
 * Blinks the eyes by switching the renderer's "_MainTex2" texture to closed for _BlinkLength
 * seconds, then back to open, with a random one-to-six-second gap.
 */
using UnityEngine;

public class AvAvatarBlink : MonoBehaviour
{
	public Texture _EyesOpen;
	public Texture _EyesClosed;

	public float _BlinkLength = 0.1f;	// How long to hold closed

	Renderer mRenderer;
	float mEndBlink;
	float mNextBlink;	

	void Awake () 
	{
		mRenderer = AvPart.Geometry.FindRenderer(transform);	
	}

	// Update is called once per frame
	void Update () 
	{
		if (mRenderer == null)
			return;

		if (Time.time > mNextBlink)
		{
			mEndBlink = Time.time + _BlinkLength;
			mNextBlink = mEndBlink + Random.Range(1f, 6f);

			mRenderer.material.SetTexture("_MainTex2", _EyesClosed);
			return;
		}
		
		if (Time.time > mEndBlink)
		{
			mRenderer.material.SetTexture("_MainTex2", _EyesOpen);
			// Stops resetting the open texture each frame until the next blink.
			mEndBlink = mNextBlink;
			return;
		}
	}		
}
