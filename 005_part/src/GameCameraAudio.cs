/*
 * Stores the transform that the camera group hands to the audio system as its listener.
 */
using UnityEngine;

public class GameCameraAudio : AutoSystemData<GameCameraAudio>
{
    public Transform audioListenerTransform;
}
