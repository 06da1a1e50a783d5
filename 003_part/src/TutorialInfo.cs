/*
 * Serializable data holder grouping a movie name, image, audio clip, title and text.
 */
using UnityEngine;
using System;

[Serializable]
public class TutorialInfo {
    public string _MovieName;
    public Texture _Image;
    public AudioClip _VOClip;
    public string _Title;
    public string _Text;
}
