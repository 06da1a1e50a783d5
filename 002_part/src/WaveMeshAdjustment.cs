/*
 * Reshapes the attached mesh once at start so it follows the collider col. Vertices are handled in
 * pairs: from the odd vertex a ray is cast toward the even one. On a hit, a second ray drops from
 * 15 units above a point a third of the pair's span past the hit. The even vertex moves to where
 * that ray lands, or to the first hit if it misses.
 */
using System;
public class WaveMeshAdjustment : UnityEngine.MonoBehaviour
{
public UnityEngine.Collider col = null;

 public void Start(){
UnityEngine.MeshFilter mf = ((UnityEngine.MeshFilter)(((UnityEngine.Component)(this)).GetComponent(typeof(UnityEngine.MeshFilter))));
UnityEngine.Mesh mesh = mf.mesh;
UnityEngine.Transform tr = ((UnityEngine.Component)(this)).transform;
UnityEngine.Vector3[] vertices = mesh.vertices;
UnityEngine.RaycastHit rayh;
rayh = new UnityEngine.RaycastHit();
int lcv = (int)1;
// Stepping by two from 1 visits pairs (0,1), (2,3) and so on; with an odd vertex count the last
// vertex is left as it was.
for (; (lcv < UnityScript.Lang.Extensions.get_length(((System.Array)(vertices)))); lcv = (lcv + 2))
{
UnityEngine.Vector3 sidetoside = (vertices[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(vertices)),(lcv - 1))] - vertices[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(vertices)),lcv)]);
UnityEngine.Vector3 TransformedDirection = tr.TransformDirection(sidetoside);
// Pairs with zero length are skipped because a ray needs a direction; every cast reaches at most
// 30 units.
if (((TransformedDirection != UnityEngine.Vector3.zero) && col.Raycast(new UnityEngine.Ray(tr.TransformPoint(vertices[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(vertices)),lcv)]),tr.TransformDirection(sidetoside)),out rayh,30)))
{
UnityEngine.Vector3 newpoint = tr.InverseTransformPoint(rayh.point);
UnityEngine.Vector3 raystart = (newpoint + (sidetoside / ((float)3)));
raystart.y = (raystart.y + 15);
if (col.Raycast(new UnityEngine.Ray(tr.TransformPoint(raystart),- UnityEngine.Vector3.up),out rayh,30))
{
newpoint = tr.InverseTransformPoint(rayh.point);
}
// Results more than 1.5 above the local origin are flattened to height 0.
if ((newpoint.y > 1.5f))
{
newpoint.y = (float)0;
}
vertices[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(((System.Array)(vertices)),(lcv - 1))] = newpoint;
}
}
// mesh.vertices hands back a copy, so the edited array must be assigned back for the changes to
// appear.
mesh.vertices = vertices;
mf.mesh = mesh;
 }

 public void Main(){
 }
}
