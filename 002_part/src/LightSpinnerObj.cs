/// <summary>
/// Drives a spinning, tilting light rig. TurnOn, TurnOff and Strobe switch the first Light found on
/// the object or its children and set its color. While the light is lit, Update spins the rig about
/// its local Y axis and rocks it about world X. In strobe mode Update also steps the light through
/// five colors on a timer. The lightOn and strobeOn flags set by the switch methods are all that
/// Update reads to decide what to do.
/// </summary>
public class LightSpinnerObj : UnityEngine.MonoBehaviour
{
public int spin_speed = (int)400;
public float strobe_speed = (float)1;
public int tilt_speed = (int)20;
public float tilt_time_range = (float)1;
public bool strobeOn = (bool)false;
public bool lightOn = (bool)false;
float strobeTime = (float)0;
int strobeStage = (int)0;
/// <summary>
/// Moves between minus and plus tilt_time_range seconds, and tiltDir (plus or minus 1) flips at
/// each bound, so one full rock takes about four times tilt_time_range.
/// </summary>
float tiltTime = (float)0;
float tiltDir = (float)1;



 public void Strobe(){
object lgt = ((object)(((UnityEngine.Component)(this)).GetComponentInChildren(typeof(UnityEngine.Light))));
// With no Light found, each switch method returns without touching the flags.
if (Boo.Lang.Runtime.RuntimeServices.ToBool(lgt))
{
strobeOn = true;
// Stage 0 with white matches case 0 of the cycle, so the first timed step turns the light red.
strobeStage = (int)0;
strobeTime = (float)0;
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"color", UnityEngine.Color.white );
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"enabled", true );
lightOn = true;
}
 }

 public void TurnOn(UnityEngine.Color lightColor){
object lgt = ((object)(((UnityEngine.Component)(this)).GetComponentInChildren(typeof(UnityEngine.Light))));
if (Boo.Lang.Runtime.RuntimeServices.ToBool(lgt))
{
strobeOn = false;
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"color", lightColor );
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"enabled", true );
lightOn = true;
}
 }

 public void TurnOff(){
object lgt = ((object)(((UnityEngine.Component)(this)).GetComponentInChildren(typeof(UnityEngine.Light))));
if (Boo.Lang.Runtime.RuntimeServices.ToBool(lgt))
{
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"enabled", false );
lightOn = false;
strobeOn = false;
}
 }

 public void Update(){
if (lightOn)
{
float rotAmount = ((UnityEngine.Time.deltaTime * spin_speed));
((UnityEngine.Component)(this)).transform.Rotate((float)0,rotAmount,(float)0,UnityEngine.Space.Self);
// Clamping tiltTime back to the bound stops a long frame's overshoot from building up over time.
if ((tiltTime > tilt_time_range))
{
tiltDir = (float)- 1;
tiltTime = tilt_time_range;
}else{
if ((tiltTime < ((tilt_time_range * - 1))))
{
tiltDir = (float)1;
tiltTime = tilt_time_range * - 1;}}
rotAmount = ((UnityEngine.Time.deltaTime * tilt_speed * tiltDir));
tiltTime = tiltTime + ((UnityEngine.Time.deltaTime * tiltDir));
((UnityEngine.Component)(this)).transform.Rotate(rotAmount,(float)0,(float)0,UnityEngine.Space.World);
if (strobeOn)
{
strobeTime = strobeTime + (UnityEngine.Time.deltaTime);
// The timer resets to zero instead of subtracting strobe_speed, so leftover time is dropped and
// the color changes slightly less often than once per strobe_speed seconds.
if ((strobeTime > strobe_speed))
{
strobeTime = (float)0;
object lgt = ((object)(((UnityEngine.Component)(this)).GetComponentInChildren(typeof(UnityEngine.Light))));
if (Boo.Lang.Runtime.RuntimeServices.ToBool(lgt))
{
strobeStage = (strobeStage + 1);
int colorCount = (int)5;
// Stages cycle white, red, green, blue, yellow, then repeat.
int colorID = ((int)((strobeStage % colorCount)));
switch (colorID)
{
case 0:
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"color", UnityEngine.Color.white );
break;
case 1:
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"color", UnityEngine.Color.red );
break;
case 2:
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"color", UnityEngine.Color.green );
break;
case 3:
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"color", UnityEngine.Color.blue );
break;
case 4:
Boo.Lang.Runtime.RuntimeServices.SetProperty(lgt, 
@"color", UnityEngine.Color.yellow );
break;
}
}
}
}
}
 }

 public void Main(){
 }
}
