/*
 * Captures a high-resolution PNG from the attached camera when K is pressed, except in web player
 * builds. It raises quality, sets fixed clip planes and points the camera at an offscreen render
 * texture. It then renders once and copies the pixels into a texture. Quality, clip planes, target
 * texture and active render texture are put back before the image is encoded. The PNG is written
 * to a screenshots folder beside the data folder.
 */
using System;
public class ScreenShot : UnityEngine.MonoBehaviour
{
public int resWidth = (int)4096;
public int resHeight = (int)4096;
public int count = (int)1;


 public void Update(){
if ((((UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXWebPlayer) || (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer))))
{
return;}
if (UnityEngine.Input.GetKeyDown(@"k"))
{
UnityEngine.MonoBehaviour.print((Boo.Lang.Runtime.RuntimeServices.op_Addition(@"Cam count: ",((object)(UnityScript.Lang.Extensions.get_length(((System.Array)(UnityEngine.Camera.allCameras))))))));
UnityEngine.QualityLevel qLevel = UnityEngine.QualitySettings.currentLevel;
UnityEngine.QualitySettings.currentLevel = UnityEngine.QualityLevel.Fantastic;
// Size is resWidth by resHeight, 4096 square by default, independent of the window; the 24-bit
// depth buffer lets the offscreen render depth-test.
UnityEngine.RenderTexture rt = new UnityEngine.RenderTexture(resWidth,resHeight,(int)24);
rt.Create();
float normalfarClip = ((UnityEngine.Component)(this)).camera.farClipPlane;
float normalNearClip = ((UnityEngine.Component)(this)).camera.nearClipPlane;
((UnityEngine.Component)(this)).camera.nearClipPlane = 0.1f;
((UnityEngine.Component)(this)).camera.farClipPlane = ((float)(((int)(1000))));
((UnityEngine.Component)(this)).camera.targetTexture = ((UnityEngine.RenderTexture)(rt));
UnityEngine.Texture2D screenShot = new UnityEngine.Texture2D(resWidth,resHeight,UnityEngine.TextureFormat.RGB24,false);
UnityEngine.GL.Clear(true,true,UnityEngine.Color.white);
((UnityEngine.Component)(this)).camera.Render();
// ReadPixels copies from the active render texture, so rt must be active here and cleared right
// after.
UnityEngine.RenderTexture.active = ((UnityEngine.RenderTexture)(rt));
screenShot.ReadPixels(new UnityEngine.Rect(((float)(((int)(0)))),((float)(((int)(0)))),((float)(resWidth)),((float)(resHeight))),(int)0,(int)0);
UnityEngine.RenderTexture.active = null;
rt.Release();
((UnityEngine.Component)(this)).camera.targetTexture = null;
UnityEngine.Object.Destroy(((UnityEngine.Object)(rt)));
((UnityEngine.Component)(this)).camera.nearClipPlane = normalNearClip;
((UnityEngine.Component)(this)).camera.farClipPlane = normalfarClip;
// The previous quality level is restored only after the capture, so the Fantastic setting lasts
// for this one render.
UnityEngine.QualitySettings.currentLevel = qLevel;
byte[] bytes = ((byte[])(screenShot.EncodeToPNG()));
UnityEngine.Object.Destroy(((UnityEngine.Object)(screenShot)));
if ((!System.IO.Directory.Exists((Boo.Lang.Runtime.RuntimeServices.op_Addition(UnityEngine.Application.dataPath,@"/../screenshots")))))
{
System.IO.Directory.CreateDirectory((Boo.Lang.Runtime.RuntimeServices.op_Addition(UnityEngine.Application.dataPath,@"/../screenshots")));}
// The name carries the time to the second, so two presses within the same second produce the same
// path, and the later write replaces the earlier file.
System.IO.File.WriteAllBytes((Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition(UnityEngine.Application.dataPath,@"/../screenshots/screen")),System.DateTime.Now.ToString(@"dd-MM-yyyy_HH-mm-ss"))),@".png")),bytes);
count = (count + 1);
}
 }

 public void Main(){
 }
}
