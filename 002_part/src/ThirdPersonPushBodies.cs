/*
 * Reacts when the character controller bumps a rigidbody. Unless the controller is moving steeply
 * downward, it makes the body non-kinematic and gives it a horizontal push. It spawns the
 * configured particle prefabs parented to the hit object with their emitters on. It also
 * broadcasts a RunHit animation request and plays the hit sound at the main camera.
 */
using System;
public class ThirdPersonPushBodies : UnityEngine.MonoBehaviour
{
public float pushPower = (float)0.5;
public UnityEngine.Transform[] particle = null;
public UnityEngine.AudioClip sound = null;



 public void OnControllerColliderHit(UnityEngine.ControllerColliderHit hit){
UnityEngine.Rigidbody body = ((UnityEngine.Rigidbody)(Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(hit.collider,@"attachedRigidbody"),typeof(UnityEngine.Rigidbody))));
if ((body == null))
{
return;}
// A downward component below -0.3 means the controller is coming down onto the body rather than
// pushing it sideways, so the hit is ignored.
if ((hit.moveDirection.y < ((((float)(0.3)) * -1))))
{
return;}
// Clearing isKinematic lets the velocity below take effect, and the body stays non-kinematic
// afterwards.
hit.rigidbody.isKinematic = false;
float moveX = hit.moveDirection.x;
// Zeroing Y keeps the push flat: a direction of (0.6, -0.2, 0.8) with pushPower 0.5 gives velocity
// (0.3, 0, 0.4).
float moveY = (float)0;
UnityEngine.Vector3 moveVector;
object instParticle;
UnityEngine.ParticleEmitter par;
System.Collections.IEnumerator emitterEnumerator;
AvAvatarAnimation animData;
UnityEngine.Vector3 moveDirection = hit.moveDirection;
moveVector = new UnityEngine.Vector3(moveX,moveY,((float)moveDirection.z));
body.velocity = (moveVector * pushPower);
// One instance per prefab is placed at this character and then parented to the hit object so it
// moves with the pushed body.
for (int particleIndex = 0, particleCount = ((System.Array)(particle)).Length; (particleIndex < particleCount); ++particleIndex) { instParticle = UnityEngine.Object.Instantiate(((UnityEngine.Object)(particle[particleIndex])),((UnityEngine.Component)(this)).transform.position,((UnityEngine.Component)(this)).transform.rotation);
Boo.Lang.Runtime.RuntimeServices.SetProperty(instParticle, 
@"parent", hit.transform);
emitterEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(Boo.Lang.Runtime.RuntimeServices.Invoke(instParticle,@"GetComponentsInChildren",new object[] {typeof(UnityEngine.ParticleEmitter)}));
while (emitterEnumerator.MoveNext()) { par = ((UnityEngine.ParticleEmitter)(Boo.Lang.Runtime.RuntimeServices.Coerce(emitterEnumerator.Current,typeof(UnityEngine.ParticleEmitter))));
par.emit = true;
UnityScript.Lang.UnityRuntimeServices.Update(emitterEnumerator, par);}
}
animData = new AvAvatarAnimation(@"RunHit");
((UnityEngine.Component)(this)).BroadcastMessage(@"Animate",((AvAvatarAnimation)(animData)),UnityEngine.SendMessageOptions.DontRequireReceiver);
UnityEngine.AudioSource.PlayClipAtPoint(((UnityEngine.AudioClip)(this.sound)),((UnityEngine.Component)(UnityEngine.Camera.main)).transform.position);
 }

 public void Main(){
 }
}
