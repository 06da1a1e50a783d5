/*
 * Enumerates UI item states, item kinds with NA as -1, and movie event kinds.
 */
using UnityEngine;

public enum UiItemState
{
	NORMAL,
	HIGHLIGHT,
	DISABLED,
	CLICKED,
};

public enum UiItemType
{
	NA					= -1,
	BITMAP				= 0,
	BUTTON,
	TOGGLE,
	TEXT,
	EDITBOX,
	ANIM2D,
	MOVIE,
	ITEM3D,
	SLIDERBAR,
}

public enum UiMovieEventType
{
	START				= 0,
	PAUSE,
	END,
	STOP,
}
