/*
 * Empty component: Start, Update and Main do nothing.
 */
using System;
using UnityEngine;
[System.Serializable]
public class AvatarDancerJS : MonoBehaviour {
	
	public AvatarDancerJS () {}
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public void Main () {}
}
