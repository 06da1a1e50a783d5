/*
 * An interface for a sound whose two Play overloads each return an SnIChannel.
 */
using UnityEngine;

public interface SnISound
{
	SnIChannel			Play();
	SnIChannel			Play(bool inForce);

}
