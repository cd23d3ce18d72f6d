/*
 * Acts as a drop target for MoveToRect, holding the ids it accepts and a parallel array of
 * received flags. On overlap, MoveToRect calls IsRight, which flags the first matching slot, and
 * then CheckFull, which raises onComplete once every slot is flagged. ResetState clears all flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(RectTransform))]
public class MoveToRectReceiver : MonoBehaviour
{
    public int[] receiveIds;
    private int[] _hasReceiveIds;
    
    private RectTransform _rectTransform;

    public UnityEvent onComplete;
    void Awake()
    {
        _rectTransform = transform as RectTransform;
        SetReceiveIds(receiveIds);
    }

    public void SetReceiveIds(int[] ids)
    {
        receiveIds=ids;
        // A fresh array, all zeros, with one flag per accepted id.
        _hasReceiveIds = new int[receiveIds.Length];
    }

    public RectTransform GetRectTransform()
    {
        if(_rectTransform==null)
        {
            _rectTransform = transform as RectTransform;
        }
        return _rectTransform;
    }

    public bool IsRight( int id)
    {
        // If receiveIds has grown longer than the flags array, a new zeroed array replaces it and
        // any earlier flags are lost.
        if (_hasReceiveIds==null || _hasReceiveIds.Length < receiveIds.Length)
        {
            _hasReceiveIds = new int[receiveIds.Length];
        }
        for (int i = 0; i < receiveIds.Length; i++)
        {
            // Only the first slot that matches is flagged before returning.
            if (receiveIds[i] == id)
            {
                _hasReceiveIds[i] = 1;
                return true;
            }           
        }
       
        return false;
    }

    public void ResetState()
    {
        if (_hasReceiveIds != null)
        {
            for (int i = 0; i < _hasReceiveIds.Length; i++)
            {
                _hasReceiveIds[i] = 0;
            }
        }
    }
    
    public bool CheckFull()
    {
        // With an empty receiveIds the loop never runs, so onComplete fires and the method returns
        // true. Once all slots are full, every call fires onComplete again.
        for (int i = 0; i < _hasReceiveIds.Length; i++)
        {
            if (_hasReceiveIds[i] != 1)
                return false;
        }
        onComplete?.Invoke();
        return true;
    }
}
