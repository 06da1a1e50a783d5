/*
 * Steps the Light on this GameObject through white, red, green, blue and yellow, one color each
 * time strobe_speed seconds pass while strobeOn is set. Strobe restarts the cycle at white and
 * enables the light; TurnOff disables it and stops the cycle.
 */
using System;
using UnityEngine;

[Serializable]
public class LightStrobe : MonoBehaviour
{
    /// <summary>
    /// Seconds between color changes.
    /// </summary>
    public float strobe_speed = 1F;
    
    public bool strobeOn = false;
    
    private float strobeTime = 0;
    
    private int strobeStage = 0;
    
    public void Strobe()
    {
        strobeOn = true;
        strobeStage = 0;
        strobeTime = 0;
        ((Light)((Component)this).gameObject.light).light.color = Color.white;
        ((Light)((Component)this).gameObject.light).light.enabled = true;
    }
    
    public void TurnOff()
    {
        ((Light)((Component)this).gameObject.light).light.enabled = false;
        strobeOn = false;
    }
    
    public void Update()
    {
        if (strobeOn)
        {
            strobeTime += Time.deltaTime;
            // The comparison is strict, and strobeTime resets to zero instead of subtracting the
            // interval, so leftover frame time is dropped and each step lasts slightly longer than
            // strobe_speed.
            if (strobeTime > strobe_speed)
            {
                strobeTime = 0;
                // Incrementing first makes red the first color after Strobe; the counter keeps
                // growing, and modulo 5 picks the color.
                strobeStage += 1;
                int EffectLength = 5;
                switch (strobeStage % EffectLength)
                {
                    case 0:
                        ((Component)((Component)this).gameObject.light).light.color = Color.white;
                        break;
                    case 1:
                        ((Component)((Component)this).gameObject.light).light.color = Color.red;
                        break;
                    case 2:
                        ((Component)((Component)this).gameObject.light).light.color = Color.green;
                        break;
                    case 3:
                        ((Component)((Component)this).gameObject.light).light.color = Color.blue;
                        break;
                    case 4:
                        ((Component)((Component)this).gameObject.light).light.color = Color.yellow;
                        break;
                }
            }
        }
    }
    
    public void Main()
    {
    }
}
