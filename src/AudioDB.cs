/*
 * Holds audio clips per TrackType as a serializable dictionary of clip arrays with a channel
 * number, stored in a ScriptableObject asset that AssetZipLoader loads by address.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using RotaryHeart.Lib.SerializableDictionary;

[System.Serializable]
public class AudioDB : SerializableDictionaryBase<TrackType, AudioDBItem> { }

[System.Serializable]
public class AudioDBItem
{
    public AudioClip[] items;
    public int channel = 1;
}

[CreateAssetMenu(fileName = "AudioDB.asset", menuName = "Audio DateBase")]
public class AudioDateBase : ScriptableObject
{
    [SerializeField]
    public AudioDB database;
}
