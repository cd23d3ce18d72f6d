using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SketchController : MonoBehaviour
{
    [SerializeField]
    public string groupName;

    /// <summary>
    /// 摄像机 预览模型
    /// </summary>
    [SerializeField]
    public Camera sketchCamera;

    /// <summary>
    /// 预览模型的父 Transform
    /// </summary>
    [SerializeField]
    public Transform desk;

    /// <summary>
    /// sketches
    /// </summary>
    [SerializeField]
    public GameObject[] sketches;

    /// <summary>
    /// target RenderTexture by sketchCamera
    /// </summary>
    private RenderTexture _texture;

    private Dictionary<string, GameObject> _objMap;

    /// <summary>
    /// sketches that is showing
    /// </summary>
    private string _showingKey;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (_objMap == null)
        {
            _objMap = new Dictionary<string, GameObject>();
        }
        for (var i = 0; i < sketches.Length; i++)
        {
            var sketch = sketches[i];
            // Keys are GameObject names; a later sketch with a name already in the map is skipped,
            // and SketchObject returns the first one.
            if(!_objMap.ContainsKey(sketch.name)) _objMap.Add(sketch.name, sketch);
        }
        // 需要在 Init 时 申请资源 如: RenderTexture
        if (_texture == null)
        {
            // GetTemporary is only asked for when none is held yet, so calling Init again reuses
            // the same 1024x1024 texture with a 16-bit depth buffer.
            _texture = RenderTexture.GetTemporary(1024, 1024, 16);
        }
        // 给 摄像机设置 RenderTexture 因为 希望 RenderTexture 是 唯一的一张(就是说： 每个预览预制体的群 SketchController 中的  sketchCamera.targetTexture = RenderTexture 应该是唯一的一张)
        // 这样 背包关闭 后 所有的预览预制体都不需要进行渲染了，同时只需要控制显示那个群的 RenderTexture 就可以获取到所有群的渲染效果
        sketchCamera.targetTexture = _texture;
        // Init also runs from Awake, so calling it again registers this controller once more.
        SketchControllerMgr.Reg(this);
    }

    private void OnDestroy()
    {
        SketchControllerMgr.UnReg(this);
        RenderTexture.ReleaseTemporary(_texture);
    }

    public GameObject SketchObject(string key)
    {
        if(_objMap == null || !_objMap.ContainsKey(key))
        {
            return null;
        }
        else
        {
            return _objMap[key];
        }
    }

    public void Show(string key)
    {
        if (key == null) return;
        // Hiding the previous key first keeps at most one sketch of this group active; a Show with
        // a key not in the map still hides the current one.
        Hide(_showingKey);
        _showingKey = key;
        SketchObject(_showingKey)?.SetActive(true);
    }

    public void Hide(string key)
    {
        if (key == null) return;
        SketchObject(key)?.SetActive(false);
    }

    public void SetTargetImage(RawImage image)
    {
        image.texture = _texture;
    }

    public RenderTexture Texture => _texture;
}
