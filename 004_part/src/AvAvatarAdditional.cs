/*
 * Defines an emitter shape choice and a serializable set of particle colour, rotation and scale
 * settings with no behaviour of its own.
 */
using System;
using UnityEngine;

public enum UiEmitterShape
{
	RECT					= 0,
	Ellipse,
};

[Serializable()]
public class UiParticleData
{
	public bool				_DoesAnimateColor;
	public Color			_StartColor;
	public Color			_EndColor;
	public Color[]			_ColorTable;
	public float			_RotationMin;
	public float			_RotationMax;
	public float			_RotationSpeedMin;
	public float			_RotationSpeedMax;
	public float			_StartScale;
	public float			_EndScale;
}
