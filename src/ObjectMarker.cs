/*
 * Keeps a static registry of markers grouped by an integer key. Each marker adds itself under its
 * group in Awake and removes itself in OnDestroy. ObjectMarkerUISync and other callers look
 * markers up by group and index, or iterate over a group. Because of ExecuteInEditMode,
 * registration also happens in the editor. Position and SetPosition read and write the transform
 * shifted by offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

[ExecuteInEditMode]
public class ObjectMarker : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and created lazily; each static method creates it first, so no call
    /// meets a null dictionary.
    /// </summary>
    static Dictionary<int, List<ObjectMarker>> _marks;
    
    public static void Add(int group,ObjectMarker mark)
    {
        if (_marks == null)
        {
            _marks = new Dictionary<int, List<ObjectMarker>>();
        }
        
        if (!_marks.ContainsKey(group))
        {
            _marks.Add(group, new List<ObjectMarker>());
        }
        
        // Duplicates are not checked, so a marker added twice is listed twice.
        _marks[group].Add(mark);
    }

    public static void Remove(int group,ObjectMarker mark)
    {
        if (_marks == null)
        {
            _marks = new Dictionary<int, List<ObjectMarker>>();
        }

        if (_marks.ContainsKey(group))
        {
            // List.Remove drops only the first occurrence, and only from the group passed in.
            _marks[group].Remove(mark);
        }
    }

    /// <summary>
    /// Linear scan that returns the first marker, in registration order, whose index field matches;
    /// null if the group or index is absent.
    /// </summary>
    public static ObjectMarker GetMark(int group, int index)
    {
        if (_marks == null)
        {
            _marks = new Dictionary<int, List<ObjectMarker>>();
        }


        _marks.TryGetValue(group, out var list);

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].index == index)
                    return list[i];
            }
        }

        return null;
    }
    
    public static ObjectMarker[] GetMarks(int group)
    {
        if (_marks == null)
        {
            _marks = new Dictionary<int, List<ObjectMarker>>();
        }


        _marks.TryGetValue(group, out var list);

        if (list != null)
        {
            // Returns a copy of the group list, or null rather than an empty array for an unknown
            // group.
            return  list.ToArray();
        }

        return null;
    }

    public static void Foreach(int group,Action<int,ObjectMarker> action)
    {
        if (_marks == null)
        {
            _marks = new Dictionary<int, List<ObjectMarker>>();
        }


        _marks.TryGetValue(group, out var list);

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // The int passed is the marker's position in the list, not its index field.
                action(i, list[i]);
            }
        }
    }
    
    public int group;
    public int index;
    
    public Vector3 offset = Vector3.zero;

    /// <summary>
    /// For example, a transform at (1,0,0) with offset (0,2,0) gives (1,2,0); SetPosition applies
    /// the inverse, so SetPosition(Position()) leaves the transform unchanged.
    /// </summary>
    public Vector3 Position()
    {
        return transform.position + offset;
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos - offset;
    }

    void Init()
    {
        if (_marks == null)
        {
            _marks = new Dictionary<int, List<ObjectMarker>>();
        }
    }

    void Awake()
    {
        Init();
        Add( group, this);
    }

    void OnDestroy()
    {
        // Uses group's current value, so it looks in whichever list that value names now.
        Remove( group, this);
    }

    /// <summary>
    /// Drops the markers destroyed with the unloaded scene; live markers stay registered.
    /// </summary>
    void SceneUnloaded(UnityEngine.SceneManagement.Scene scene)
    {
        foreach (var list in _marks.Values)
        {
            // Unity's overloaded null check is true for destroyed objects, so only those entries
            // are removed.
            list.RemoveAll(mark => mark == null);
        }
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= SceneUnloaded;
    }

    void OnDisable()
    {
        // Subscribes on each disable; the handler unsubscribes itself after its first run.
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded += SceneUnloaded;
    }
}
