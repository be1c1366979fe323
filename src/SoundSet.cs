/*
 * Pairs a sound type with its clip variants; SoundPlayer picks one clip at random each time that
 * type plays.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundSet
{
    public SoundType Type;
    public AudioClip[] Clips;
}
