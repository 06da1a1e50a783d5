/*
 * Keeps a single holder of sound-effect channels across scenes. On Start it marks itself to
 * survive scene loads and gathers every AudioSource in its hierarchy. It publishes them as a typed
 * array in NS_Sound.fx_channel, then follows the main camera's position every frame.
 */
using System;
public class SoundFXPlayerObj : UnityEngine.MonoBehaviour
{

 public void Start(){
UnityEngine.Object.DontDestroyOnLoad(((UnityEngine.Object)(((UnityEngine.Behaviour)(this)))));
object soundFX_channels_array = ((object)(((UnityEngine.Component)(this)).gameObject.GetComponentsInChildren(typeof(UnityEngine.AudioSource))));
UnityEngine.Debug.Log((Boo.Lang.Runtime.RuntimeServices.op_Addition(@"SoundFX channel count: ",((Boo.Lang.Runtime.RuntimeServices.GetProperty(soundFX_channels_array,"Length")).ToString()))));
// A typed array of the found length is built and filled slot by slot, so NS_Sound receives
// AudioSource[] rather than the loosely typed lookup result.
UnityEngine.AudioSource[] NS_Sound_soundFX_channel = ((UnityEngine.AudioSource[])(Boo.Lang.Runtime.RuntimeServices.Coerce(UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(Boo.Lang.Builtins),@"array",new object[] {typeof(UnityEngine.AudioSource),Boo.Lang.Runtime.RuntimeServices.GetProperty(soundFX_channels_array,"Length")},typeof(UnityEngine.MonoBehaviour)),typeof(UnityEngine.AudioSource[]))));
for (int i = 0;(i < NS_Sound_soundFX_channel.Length);i += 1){
NS_Sound_soundFX_channel[i] = ((UnityEngine.AudioSource)(Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(soundFX_channels_array,string.Empty,new object[] {i}),typeof(UnityEngine.AudioSource))));}
// Other code reaches the channels through this static field, which stays unset until Start has
// run.
NS_Sound.fx_channel = NS_Sound_soundFX_channel;
((UnityEngine.Component)(this)).transform.position = ((UnityEngine.Component)(UnityEngine.Camera.main)).transform.position;
 }

 public void Update(){
((UnityEngine.Component)(this)).transform.position = ((UnityEngine.Component)(UnityEngine.Camera.main)).transform.position;
 }

 public void Main(){
 }
}
