/*
 * Maps string keys to integer ids using the "map" JSON TextAsset from Resources, parsed once on
 * first access and kept in static fields. Index helpers expose the map's keys and values by
 * position. Other helpers read fixed device file paths to choose a startup id or to load exit
 * settings.
 */
using System;
using System.IO;
using System.Linq;
using SerializableCollections;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class ExhibitionInfo
{
    public int id;
    public bool open=false;
    public int arId=-1;
    public int gameId =-1;
}

public class QuitAppInfo
{
    public bool openApp=false;
    public string buildId="";
}

[Serializable]
public class ExhibitionInfoMap : SerializedDictionary<string, ExhibitionInfo>
{
    
}


[Serializable]
public class StartUpMap : SerializedDictionary<string, int>
{
    
}


public class StartUp
{
    private static string mapPath = Application.streamingAssetsPath + "/map.json";
    private static QuitAppInfo _quitAppInfo;
    private static StartUpMap _map;
    private static ExhibitionInfoMap _exhibitionInfoMap;
    private static string[] _keys;
    private static int[] _values;

    /// <summary>
    /// Loads and parses on first read; later reads return the cached dictionary.
    /// </summary>
    public static StartUpMap Map
    {
        get
        {
            if (_map == null)
            {
                string text = Resources.Load<TextAsset>("map").text;
                Debug.Log("读取到 streaming mapjson 文本内容：" + text);
                _map = JsonUtility.FromJson<StartUpMap>(text);

            }

            return _map;
        }
    }
    

    /// <summary>
    /// Reads the cached field directly, so it returns 0 until Map has been read once.
    /// </summary>
    public static int Count()
    {
        if (_map == null)
            return 0;
        return _map.Count;
    }
    
    /// <summary>
    /// Keys are copied once on the first call, so later changes to the map don't reach index
    /// lookups; an index out of range returns 0.
    /// </summary>
    public static int  GetValue(int index)
    {
        if (_keys == null)
        {
            _keys = Map.Keys.ToArray();
        }
        
        if (_keys!=null && index<_keys.Length&&index>=0)
        {
            return Map[_keys[index]];
        }

        return 0;
    }


    public static string GetKey(int index)
    {
        if (_keys == null)
        {
            _keys = Map.Keys.ToArray();
        }
        
        if (_keys!=null && index<_keys.Length&&index>=0)
        {
            return _keys[index];
        }

        return "";
    }

    /// <summary>
    /// Returns the position of the first matching value, in the same order GetKey uses; a missing
    /// value also returns 0, the same as a match at position 0.
    /// </summary>
    public static int GetValueIndex(int value)
    {
        if (_values == null)
        {
            _values = Map.Values.ToArray();
        }
        for (int i = 0; i < _values.Length; i++)
        {
            if (_values[i] == value)
            {
                return i; 
            }
        }

        return 0;
    }

    public static QuitAppInfo GetQuitAppInfo()
    {
        // A successful read is cached; when the file is missing the result is null and the next
        // call checks again.
        if (_quitAppInfo== null)
        {
            string path = "/sdcard/quitiInfo.json";
           
            if (File.Exists(path))
            {
                string fileText = File.ReadAllText(path);
                Debug.Log("读取到 Text 文本内容：" + fileText);
                _quitAppInfo = JsonUtility.FromJson<QuitAppInfo>(fileText);
            }
        }

        return _quitAppInfo;
    }
    
    /// <summary>
    /// The whole file text, including any trailing newline, must equal a map key exactly; a missing
    /// file or an unmatched text gives 0.
    /// </summary>
    public static int ReadStartUpID()
    {
        string fileText = "";
        string path = "/sdcard/unity.txt";
        if (File.Exists(path))
        {
            fileText = File.ReadAllText(path);
            Debug.Log("读取到 Text 文本内容：" + fileText);
        }


        if (Map!= null && Map.ContainsKey(fileText))
        {
            Debug.Log("当前序号：" + Map[fileText]);
            return Map[fileText];
        }


        return 0;
    }
    
    
    /// <summary>
    /// Looks the given key up directly in the map and returns 0 when it is absent.
    /// </summary>
    public static int GetArId(string key)
    {
        if (Map!= null && Map.ContainsKey(key))
        {
            Debug.Log("当前序号：" + Map[key]);
            return Map[key];
        }


        return 0;
    }
    
}
