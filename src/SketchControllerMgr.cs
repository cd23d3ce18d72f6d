/*
 * Keeps one SketchController per group name and exposes it through instance methods and through
 * static shortcuts that go through the singleton Instance, which is created when none exists. Reg
 * and UnReg add and remove controllers; the first controller registered under a name keeps the
 * slot, and later ones only produce a log warning. Lookups by group forward to the controller's
 * own Show, Hide, SketchObject, SetTargetImage, Texture and sketchCamera, and for an unknown group
 * they return null or do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SketchControllerMgr : SingletonMono<SketchControllerMgr>
{
    public static void ShowSketch(string group, string key)
    {
        Instance.Show(group, key);
    }

    public static void HideSketch(string group, string key)
    {
        Instance.Hide(group, key);
    }

    public static GameObject GetSketchObject(string group, string key)
    {
        return Instance.SketchObject(group, key);
    }

    /// <summary>
    /// 设置组体贴图
    /// </summary>
    /// <param name="group"></param>
    /// <param name="image"></param>
    public static void SetGroupTargetImage(string group, RawImage image)
    {
        Instance.GetSketchController(group)?.SetTargetImage(image);
    }

    public static RenderTexture GetTexture(string group)
    {
        return Instance.GetSketchController(group)?.Texture;
    }

    public static void Reg(SketchController sketchController)
    {
        // Instance creates the manager when none exists, so this test is false only when the
        // getter yields null or a destroyed object, as after the singleton has been destroyed
        // during play.
        if (Instance)
        {
            Instance.Register(sketchController);
        }
    }

    public static void UnReg(SketchController sketchController)
    {
        if (Instance)
        {
            Instance.UnRegister(sketchController);
        }
    }

    public override void OnSingletonInit()
    {
        base.OnSingletonInit();

        // Gives each new singleton an empty map; Map also creates one on demand if it is read
        // first.
        _map = new Dictionary<string, SketchController>();
    }

    private Dictionary<string, SketchController> _map;

    /// <summary>
    /// Never returns null, because the dictionary is created on first read.
    /// </summary>
    public Dictionary<string, SketchController> Map
    {
        get
        {
            if (_map == null)
            {
                _map = new Dictionary<string, SketchController>();
            }

            return _map;
        }
    }

    public void Register(SketchController sketchController)
    {
        if (!Map.ContainsKey(sketchController.groupName))
        {
            Map.Add(sketchController.groupName, sketchController);
        }
        else
        {
            // A second controller with the same group name is not stored, so lookups keep reaching
            // the first one.
            Debug.LogWarning(sketchController.groupName + " has been Registered");
        }
    }

    public void UnRegister(SketchController sketchController)
    {
        // Removes the entry only if it is this controller, not another one of the same group name.
        if (Map.ContainsKey(sketchController.groupName) && Map[sketchController.groupName] == sketchController)
        {
            Map.Remove(sketchController.groupName);
        }
        else
        {
            Debug.LogWarning(sketchController.groupName + " has not been Registered");
        }
    }

    public GameObject SketchObject(string group, string key)
    {
        if (!Map.ContainsKey(group)) return null;
        // Null for an unknown group; otherwise whatever the controller returns for the key.
        return Map[group].SketchObject(key);
    }

    public void Show(string group, string key)
    {
        if (Map.ContainsKey(group))
            Map[group].Show(key);
    }

    public void Hide(string group, string key)
    {
        if (Map.ContainsKey(group))
            Map[group].Hide(key);
    }

    public SketchController GetSketchController(string group)
    {
        // Checks the key first, so an unknown group gives null instead of throwing; the wrappers
        // below rely on this through their null-conditional calls.
        if (Map.ContainsKey(group))
            return Map[group];

        return null;
    }

    public void SetTargetImage(string group, RawImage image)
    {
        GetSketchController(group)?.SetTargetImage(image);
    }

    public RenderTexture Texture(string group)
    {
        return GetSketchController(group)?.Texture;
    }

    public Camera GetSketchCamera(string group)
    {
        return GetSketchController(group)?.sketchCamera;
    }
}
