/*
 * A UiInterface subclass whose only member, a constructor, just calls the base constructor.
 */
using UnityEngine;

public class UiBadgePopUp : UiInterface
{
	public UiBadgePopUp()
	:	base()
	{
		
	}
	///////////////////////////////////////////////////////////////////////////////
}
