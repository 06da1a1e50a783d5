/*
 * Scrolls main-texture offsets on several materials of one renderer. Each scrollInfo entry packs a
 * speed in x and y and a material index in z. Start allocates one accumulated offset per entry.
 * Update advances each offset by speed times frame time and applies it to the chosen material.
 */
using System;
public class UVScroll : UnityEngine.MonoBehaviour
{
public UnityEngine.Vector3[] scrollInfo = null;
UnityEngine.Vector2[] scrolled = null;

 public void Start(){
// One offset slot per scrollInfo entry, so both arrays share the same indices.
scrolled = ((UnityEngine.Vector2[])((new UnityScript.Lang.Array(((System.Array)(scrollInfo)).Length)).ToBuiltin(typeof(UnityEngine.Vector2))));
 }

 public void Update(){
for (int i = 0;(i < ((System.Array)(scrollInfo)).Length);i += 1){
ref UnityEngine.Vector2 scrolledOffset = ref scrolled[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(scrolled)),i)];
UnityEngine.Vector2 previousOffset = scrolled[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(scrolled)),i)];
float speedX = scrollInfo[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(scrollInfo)),i)].x;
UnityEngine.Vector3[] speedInfo = scrollInfo;
// The offset accumulates frame by frame: a speed of (0.1, 0) at 50 fps adds 0.002 per frame, or
// 0.1 per second.
scrolledOffset = (previousOffset + new UnityEngine.Vector2(speedX,speedInfo[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(speedInfo)),i)].y) * UnityEngine.Time.deltaTime);
UnityEngine.Material[] materials = ((UnityEngine.Component)(this)).renderer.materials;
UnityEngine.Material[] materialList = materials;
UnityEngine.Vector3[] materialInfo = scrollInfo;
// z is truncated to an int, so 1.0 selects the second material; when several entries point at one
// material, the last entry's offset is the one that stays each frame.
UnityEngine.Material material =materials[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(materialList)),((int)materialInfo[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(materialInfo)),i)].z))];
string textureName = "_MainTex";
UnityEngine.Vector2[] offsets = scrolled;
material.SetTextureOffset(textureName,offsets[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(offsets)),i)]);}
 }

 public void Main(){
 }
}
