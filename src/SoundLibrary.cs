/*
 * An asset holding the sound sets that SoundPlayer searches by sound type.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class SoundLibrary : ScriptableObject
{
    [SerializeField]
    private List<SoundSet> _soundsSet;
    public List<SoundSet> SoundSets => _soundsSet;
}
