/// <summary>
/// Shows one cell of a sprite-sheet grid at a time on the renderer's main texture. The cell is
/// chosen from elapsed time, so at 4x4 and 10 fps a time of 2.35 gives index 23, which wraps to 7:
/// column 3, row 1, offset (0.75, 0.5).
/// </summary>
public class AnimatedTextureUV : UnityEngine.MonoBehaviour
{
public int uvAnimationTileX = (int)4;
public int uvAnimationTileY = (int)4;
public float framesPerSecond = (float)10;

 public void Update(){
int index = ((int)((UnityEngine.Time.time * framesPerSecond)));
index = (index % (uvAnimationTileX * uvAnimationTileY));
UnityEngine.Vector2 size = new UnityEngine.Vector2(((float)1 / uvAnimationTileX),((float)1 / uvAnimationTileY));
int uIndex = (index % uvAnimationTileX);
int vIndex = (index / uvAnimationTileX);
// V is flipped because rows count from the top of the texture, while texture offsets grow upward.
UnityEngine.Vector2 offset = new UnityEngine.Vector2((uIndex * size.x),(((float)1 - size.y) - (vIndex * size.y)));
((UnityEngine.Component)(this)).renderer.material.SetTextureOffset(@"_MainTex",((UnityEngine.Vector2)(offset)));
((UnityEngine.Component)(this)).renderer.material.SetTextureScale(@"_MainTex",((UnityEngine.Vector2)(size)));
 }

 public void Main(){
 }
}
