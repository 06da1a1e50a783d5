/*
 * Serializable pairing of a name string with an `AudioClip`, for inspector lists.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FashionCollectionAssignmentVOs
{
	public string _VOName;
	public AudioClip _AudioClip;
}
