/*
 * When the object named _Avatar enters this trigger, marks the time bonus as used, which zeroes
 * it, and resets the toolbar's timer.
 */
using UnityEngine;

public class PpTimerReset : MonoBehaviour
{
	
	public string _Avatar;
	
	
    void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.name == _Avatar)
		{
			UiPushToolbar lToolbarScript = (UiPushToolbar)GameObject.Find("PfUiToolbar").GetComponent("UiPushToolbar");
            PpPlayerInfo.pInstance.pScore.pIsTimeBonusUsed = true;
			lToolbarScript.ResetTime();
		}
	}
}
