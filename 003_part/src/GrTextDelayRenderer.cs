/*
 * Queues text render requests and replays them in call order from OnPreRender, before the attached
 * camera draws, then empties the queue.
 */
using UnityEngine;

public class GrTextDelayRenderer : MonoBehaviour {
 
  private int mNumDelayedIndex;
  /// <summary>
  /// Thirty fixed slots; each slot object is created once and reused, so later requests overwrite
  /// old data.
  /// </summary>
  private DelayedRenderData[] mRenderList = new DelayedRenderData[30];

  public void AddDelayedRender(Camera cam, GUIText guitext,string intext, TextAlignment textAlignment, RenderTexture inTexture, GUITexture bkgTexture) {
    if (mNumDelayedIndex < 30) {
      
      if(mRenderList[mNumDelayedIndex] == null)
      {
        mRenderList[mNumDelayedIndex] = new DelayedRenderData();
      }
      mRenderList[mNumDelayedIndex].mCam = cam;
      mRenderList[mNumDelayedIndex].mGuitext = guitext;
      mRenderList[mNumDelayedIndex].mInTexture = inTexture;
      mRenderList[mNumDelayedIndex].mBkgTexture = bkgTexture;
      mRenderList[mNumDelayedIndex].mText = intext;
      mRenderList[mNumDelayedIndex].mTextAlignment = textAlignment;
      // Color is a struct, so this stores the font color as it is now.
      mRenderList[mNumDelayedIndex].mColor = guitext.font.material.color;
      mRenderList[mNumDelayedIndex].mFont = guitext.font;
    mNumDelayedIndex++;
    } else {
      // Requests past the thirtieth are dropped.
      Debug.LogError("DelayedRender Data overflow");
    }
  }
  
  void OnPreRender() {
    if (mNumDelayedIndex > 0) {
      for (int i = 0; i < mNumDelayedIndex; ++i) {
         mRenderList[i].DoRender();
      }
      mNumDelayedIndex = 0;
    }
  }
}
