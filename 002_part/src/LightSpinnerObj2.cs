/*
 * Spins a light rig around its own vertical axis while rocking it back and forth about the world x
 * axis. It can also step the child light's color through five colors on a timer. Strobe, TurnOn
 * and TurnOff find the first Light in this object or its children and set lightOn and strobeOn.
 * Update moves or recolors only while lightOn is true. Light properties are set through late-bound
 * runtime property calls, not typed access.
 */
using System;
using UnityEngine;

[Serializable]
public class LightSpinnerObj2 : MonoBehaviour
{
    /// <summary>
    /// Degrees of yaw per second; at 60 fps, 400 turns about 6.7 degrees each frame.
    /// </summary>
    public int spin_speed = 400;
    
    public float strobe_speed = 1F;
    
    public int tilt_speed = 20;
    
    /// <summary>
    /// The tilt swing measured in seconds: tiltTime moves between minus this value and plus this
    /// value, and the direction reverses at each end.
    /// </summary>
    public float tilt_time_range = 1F;
    
    public bool strobeOn = false;
    
    public bool lightOn = false;
    
    private float strobeTime = 0;
    
    private int strobeStage = 0;
    
    private float tiltTime = 0;
    
    private float tiltDir = 1F;
    
    /// <summary>
    /// Restarts the color cycle at white. If no Light is found, nothing changes, including lightOn.
    /// </summary>
    public void Strobe()
    {
        object light_obj = ((Component)this).GetComponentInChildren(typeof(Light));
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(light_obj))
        {
            strobeOn = true;
            strobeStage = 0;
            strobeTime = 0;
            Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "color", Color.white);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "enabled", true);
            lightOn = true;
        }
    }
    
    /// <summary>
    /// Shows a steady color and ends any strobe cycle, while spinning continues because lightOn
    /// stays true.
    /// </summary>
    public void TurnOn(Color lightColor)
    {
        object light_obj = ((Component)this).GetComponentInChildren(typeof(Light));
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(light_obj))
        {
            strobeOn = false;
            Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "color", lightColor);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "enabled", true);
            lightOn = true;
        }
    }
    
    public void TurnOff()
    {
        object light_obj = ((Component)this).GetComponentInChildren(typeof(Light));
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(light_obj))
        {
            Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "enabled", false);
            lightOn = false;
            strobeOn = false;
        }
    }
    
    public void Update()
    {
        float d_tilt = default(float);
        float d = default(float);
        if (lightOn)
        {
            d = Time.deltaTime * spin_speed;
            ((Component)this).transform.Rotate(0, d, 0, Space.Self);
            // tiltTime is pinned to the bound and the direction flips. With a range of 1 and
            // tilt_speed 20, each full sweep from -1 to 1 takes about 2 seconds and covers about
            // 40 degrees. The first half-sweep from 0 covers about 20 degrees.
            if (tiltTime > tilt_time_range)
            {
                tiltDir = -1F;
                tiltTime = tilt_time_range;
            }
            else
                if (tiltTime < tilt_time_range * -1)
                {
                    tiltDir = 1F;
                    tiltTime = tilt_time_range * -1;
                }
            d_tilt = Time.deltaTime * tilt_speed * tiltDir;
            tiltTime += Time.deltaTime * tiltDir;
            ((Component)this).transform.Rotate(d_tilt, 0, 0, Space.World);
            if (strobeOn)
            {
                strobeTime += Time.deltaTime;
                // strobe_speed is the interval in seconds between color steps, so larger values
                // strobe more slowly.
                if (strobeTime > strobe_speed)
                {
                    strobeTime = 0;
                    object light_obj = ((Component)this).GetComponentInChildren(typeof(Light));
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(light_obj))
                    {
                        // The stage is incremented before the switch, so the first step after
                        // Strobe shows red (1 % 5), and white returns at stage 5.
                        strobeStage += 1;
                        int EffectLength = 5;
                        switch (strobeStage % EffectLength)
                        {
                            case 0:
                                Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "color", Color.white);
                                break;
                            case 1:
                                Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "color", Color.red);
                                break;
                            case 2:
                                Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "color", Color.green);
                                break;
                            case 3:
                                Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "color", Color.blue);
                                break;
                            case 4:
                                Boo.Lang.Runtime.RuntimeServices.SetProperty(light_obj, "color", Color.yellow);
                                break;
                        }
                    }
                }
            }
        }
    }
    
    public void Main()
    {
    }
}
