/*
 * Enumerates resource kinds and load events, each with NONE as zero.
 */
using UnityEngine;

public enum RsResourceType
{
	NONE = 0,
	ASSET_BUNDLE,
	IMAGE,
	MOVIE,
	TEXT_ASSET,
	AUDIO,
	NONSTREAMING_AUDIO,
	XML,
}
public enum RsResourceLoadEvent
{
	NONE				= 0,
	PROGRESS,
	COMPLETE,
	ERROR,
};
