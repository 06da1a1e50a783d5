using UnityEngine;

/// <summary>
/// Flip-book animation: the main texture holds _Columns by _Rows pages, left to right and top to
/// bottom, and the material shows one page at a time, _Speed pages a second, looping.
/// </summary>
public class GrPageFlip : MonoBehaviour
{
	public int		_Columns	= 1;
	public int		_Rows		= 1;
	public float	_Speed		= 10f;
	
	private bool	mPlaying	= true;
	private float	mTime		= 0f;
	
	void Update()
	{
		if (!mPlaying)
		{
			return;
		}
		mTime += Time.deltaTime;
		SetPage((int)(mTime * _Speed));
	}
	
	/// <summary>
	/// Plays from the first page at inSpeed pages a second.
	/// </summary>
	public void PlayAnim(float inSpeed)
	{
		_Speed = inSpeed;
		mTime = 0f;
		mPlaying = true;
		SetPage(0);
	}
	
	/// <summary>
	/// Stops on the first page.
	/// </summary>
	public void StopAnim()
	{
		mPlaying = false;
		SetPage(0);
	}
	
	private void SetPage(int inPage)
	{
		int pages = Mathf.Max(1, _Columns * _Rows);
		inPage %= pages;
		Material mat = renderer.material;
		mat.mainTextureScale = new Vector2(1f / _Columns, 1f / _Rows);
		mat.mainTextureOffset = new Vector2((inPage % _Columns) / (float)_Columns, 1f - (inPage / _Columns + 1) / (float)_Rows);
	}
}
