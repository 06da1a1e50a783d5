/*
 * Shared constants and a helper that formats seconds as mm:ss; for example, 125.7 becomes "02:05"
 * after flooring to whole seconds.
 */
using System;

public class PpResource
{    
    public static readonly string KEY_HIGESTLEVEL = "HighestLevel";

    public static string ConvertSecToMinute(float iSec)
    {
        float lSec = (float)(Math.Floor(iSec) % 60);
        float lMin = (float)(Math.Floor(iSec / 60));

        string lTimeString = string.Format( "{0:00}", lMin) + ":" + string.Format("{0:00}", lSec); 

        return lTimeString;
    }

}
