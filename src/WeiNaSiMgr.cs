/*
 * Nudges the ShanBanShen child along local y in fixed steps, clamped between WeiNaSi_Y_Min and
 * WeiNaSi_Y_Max, only while isActive is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


	/// <summary>
	/// 名称---WeiNaSiMgr
	/// </summary>
	public class WeiNaSiMgr : MonoBehaviour
	{

    #region 移动铲斗
    public Transform ShanBanShen;
    public Vector3 OldPos;
    public Vector3 OldRot;
    public float WeiNaSi_Y_Max = 0.02f;
    public float WeiNaSi_Y_Min = 0;


    public bool isActive; //入口是否可点
    /// <summary>
    /// Unity calls Reset when the component is added or reset in the Inspector. It records the
    /// start position, which is serialized, for StartReset to restore on each OnEnable.
    /// </summary>
    public void Reset()
    {
        ShanBanShen = TransformHelper.RenvaDexFindChild(transform, "ShanBanShen");

        OldPos = ShanBanShen.localPosition;
        OldRot = ShanBanShen.localEulerAngles;
    }
    public void Start()
    {
    }

    public void OnEnable()
    {
        isActive = true;
        StartReset();
    }

    public void StartReset()
    {
        ShanBanShen.localPosition = OldPos;
    }

    public void LaChang()
    {
        if (!isActive) return;
        // Each call adds 0.0005 and then clamps; from 0, forty calls reach 0.02, and further calls
        // leave it there.
        ShanBanShen.localPosition = new Vector3(ShanBanShen.localPosition.x, Mathf.Clamp(ShanBanShen.localPosition.y + 0.0005f, WeiNaSi_Y_Min, WeiNaSi_Y_Max), ShanBanShen.localPosition.z);
    }

    public void SuoDuan()
    {
        if (!isActive) return;
        ShanBanShen.localPosition = new Vector3(ShanBanShen.localPosition.x, Mathf.Clamp(ShanBanShen.localPosition.y - 0.0005f, WeiNaSi_Y_Min, WeiNaSi_Y_Max), ShanBanShen.localPosition.z);
    }
    #endregion

    }
