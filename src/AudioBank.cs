/*
 * Holds audio clips as public fields, set on a prefab so other code reads a clip by field name;
 * the audio manager instantiates this bank and hands it out through getAudioBank.
 */
using UnityEngine;

public class AudioBank: MonoBehaviour {

    public AudioClip gameJingle;
    public AudioClip sfxTilePlacement;
    public AudioClip sfxCombineNormal;
    public AudioClip sfxCombineSpecial1;
    public AudioClip sfxCombineSpecial2;
    public AudioClip sfxNoMoreMoves;
    public AudioClip sfxPowerupModeEntered;
    public AudioClip sfxPowerupActivatedBomb;
    public AudioClip sfxPowerupActivatedClone;
    public AudioClip sfxPowerupActivatedRefresh;
    public AudioClip uiGenericButton;
    public AudioClip uiResults1;
    public AudioClip uiResults2;

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }
}
