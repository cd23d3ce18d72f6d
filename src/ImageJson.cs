using UnityEngine;

[System.Serializable]
public class ImageJson
{
    public ImageFileGroup[] groups;
}

[System.Serializable]
public class ImageFileGroup
{
    public int id;
    public ImageFile[]  images;
}

[System.Serializable]
public class ImageFile
{
    /// <summary>
    /// JsonUtility stores this as an int. CreateGroupTargets compares it with StreamingAssets (0).
    /// </summary>
    public enum PathType {
        StreamingAssets = 0,
        PersistentDataPath = 1
    };

    public PathType pathType;
    /// <summary>
    /// Each path becomes its own target controller.
    /// </summary>
    public string[] fullPath;
    public string name;
    public string prefab;
    public float scale = 0.1f;
}
