/*
 * Holds the setting objects for exhibition mode, progress and language.
 */
using UnityEngine;

public class GameSettings : AutoSystemData<GameSettings>
{
    public GameObject exhibitionMode;
    public GameObject progress;
    public GameObject language;
}
