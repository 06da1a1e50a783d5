/*
 * Holds global static debug switches and a user id string that any code can read or change without
 * an instance.
 */
using UnityEngine;
using System;

[Serializable]
public class NS_App : MonoBehaviour
{
	public NS_App() {
	}
	public static bool debug_dance_stats = false;
	public static bool debug_network_comm = false;
	public static bool debug_robot_parts = true;
	public static bool debug_robot_animation = true;
	public static string user_id = "_DEFAULT";
	public void Main() {
	}
}
