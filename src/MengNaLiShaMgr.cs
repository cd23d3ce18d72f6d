/*
 * Lets the user shift two joints of a model along local z and scale one of them, and fires
 * ChuFaGuo_Event the first time both a move and a scale have happened. Each button method returns
 * at once while isActive is false; otherwise it sets its flag, calls ChuFaGuo and applies one
 * clamped step. OnEnable reactivates input and restores the stored start positions and unit scale.
 */
using DG.Tweening;
using Supyrb;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenvaDex.Game;
/// <summary>
/// 蒙娜丽莎管理
/// </summary>
public class MengNaLiShaMgr : MonoBehaviour
{
    public Transform NaoDai;
    public Transform XiongBu;

    public Vector3 OldNaoDaiPos;
    public Vector3 OldNaoDaiRot;
    public Vector3 OldXiongBuPos;
    public Vector3 OldXiongBuRot;

    /// <summary>
    /// 脑袋限制向左限制坐标
    /// </summary>
    public Vector2 MengNaLiSha_Z_Clamp;
    public Vector2 MengNaLiSha_Scale_Clamp;
    //是否缩放
    private bool isSuoFang;
    //是否移动
    private bool isMove;
    //为true时可点击
    public bool isActive;
    public UnityEvent ChuFaGuo_Event;
    //触发过没
    private bool isChuFaGuo;
    /// <summary>
    /// Unity calls Reset in the editor; it finds joint5 and joint1 by name and records their pose
    /// as the restore point. Rotations are stored, but StartReset restores only positions and the
    /// head scale.
    /// </summary>
    public void Reset()
    {
        NaoDai = transform.RenvaDexFindChild("joint5");
        XiongBu = transform.RenvaDexFindChild("joint1");
        OldNaoDaiPos = NaoDai.localPosition;
        OldNaoDaiRot = NaoDai.localEulerAngles;
        OldXiongBuPos = XiongBu.localPosition;
        OldXiongBuRot = XiongBu.localEulerAngles;
    }
    public void Start()
    {
    }

    /// <summary>
    /// 脑袋向左刷新
    /// </summary>
    public void NaoDai_LeftMove()
    {
        if (!isActive) return;
        isMove = true;
        ChuFaGuo();
        // The head moves 0.0005 per call and the chest 0.00025 within half the range. With a clamp
        // of (−0.01, 0.01) and both starting at 0, after 20 calls the head sits at 0.01 and the
        // chest at 0.005.
        NaoDai.localPosition = new Vector3(NaoDai.localPosition.x, NaoDai.localPosition.y, Mathf.Clamp(NaoDai.localPosition.z + 0.0005f, MengNaLiSha_Z_Clamp.x, MengNaLiSha_Z_Clamp.y));
        XiongBu.localPosition = new Vector3(XiongBu.localPosition.x, XiongBu.localPosition.y, Mathf.Clamp(XiongBu.localPosition.z + 0.00025f, MengNaLiSha_Z_Clamp.x / 2, MengNaLiSha_Z_Clamp.y / 2));
    }

    /// <summary>
    /// 脑袋向右刷新
    /// </summary>
    public void NaoDai_RightMove()
    {
        if (!isActive) return;
        isMove = true;
        ChuFaGuo();
        NaoDai.localPosition = new Vector3(NaoDai.localPosition.x, NaoDai.localPosition.y, Mathf.Clamp(NaoDai.localPosition.z - 0.0005f, MengNaLiSha_Z_Clamp.x, MengNaLiSha_Z_Clamp.y));
        XiongBu.localPosition = new Vector3(XiongBu.localPosition.x, XiongBu.localPosition.y, Mathf.Clamp(XiongBu.localPosition.z - 0.00025f, MengNaLiSha_Z_Clamp.x / 2, MengNaLiSha_Z_Clamp.y / 2));
    }

    /// <summary>
    /// 脑袋缩小刷新
    /// </summary>
    public void SuoXiao()
    {
        if (!isActive) return;
        isSuoFang = true;
        ChuFaGuo();
        // Scale is uniform, taken from the current x, in steps of 0.01; with a clamp of (0.5,
        // 1.5), going from 1 down to 0.5 takes 50 calls.
        NaoDai.localScale = Vector3.one * Mathf.Clamp(NaoDai.localScale.x - 0.01f, MengNaLiSha_Scale_Clamp.x, MengNaLiSha_Scale_Clamp.y);
    }

    /// <summary>
    /// 脑袋放大刷新
    /// </summary>
    public void FangDa()
    {
        if (!isActive) return;
        isSuoFang = true;
        ChuFaGuo();
        NaoDai.localScale = Vector3.one * Mathf.Clamp(NaoDai.localScale.x + 0.01f, MengNaLiSha_Scale_Clamp.x, MengNaLiSha_Scale_Clamp.y);
    }
    /// <summary>
    /// 触发事件
    /// </summary>
    public void ChuFaGuo()
    {
        // isChuFaGuo is set nowhere else and the two flags are never cleared, so the event fires
        // at most once, even across re-enables.
        if (isChuFaGuo || !isSuoFang || !isMove) return;
        isChuFaGuo = true;
        ChuFaGuo_Event?.Invoke();
    }
    // 当对象被启用时执行
    public void OnEnable()
    {
        isActive = true;
        StartReset();
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void StartReset()
    {
        NaoDai.localPosition = OldNaoDaiPos;
        // Head scale returns to one regardless of the clamp range.
        NaoDai.localScale = Vector3.one;
        XiongBu.localPosition = OldXiongBuPos;
    }
}
