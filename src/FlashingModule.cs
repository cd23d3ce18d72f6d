/*
 * Makes a UI element pulse, either by fading alpha between MinFade and MaxFade on whichever Image,
 * RawImage and CanvasGroup it carries, or by scaling its RectTransform between MinScale and
 * MaxScale. Open resets the elapsed counter and starts a chain in which each step changes the
 * value once, waits 0.02 s, flips direction at a bound and starts the next step as a new
 * coroutine. A FlashingAllTime below zero repeats forever; otherwise the chain ends once the
 * counted time reaches it. OnEnable starts the chain when PlayOnAwake is set and OnDisable stops
 * it, while fade, scale and direction carry over between runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 闪烁效果
/// </summary>
public class FlashingModule : MonoBehaviour
{
    //闪烁类型
    public enum FlashingModuleType { Fade, Scale };
    public FlashingModuleType flashingModuleType;
    public bool PlayOnAwake=true;
    public float FlashingAllTime;
    private float _FlashingAllTime;
    [Range(0, 1)] 
    public float FlashingTime;
    private float fade = 0;
    [Range(0, 1)]
    public float MinFade;
    [Range(0, 1)]
    public float MaxFade;
    [Range(0, 1)]
    public float ChangeScaleSpeed;
    public Vector3 MinScale;
    public Vector3 MaxScale;
    private Image image;
    private RawImage rawImage;
    private CanvasGroup canvasGroup;
    private RectTransform rectTransform;
    private bool isAddScale;
    private bool isAddFade;
    private float InitAlpha;
    private Vector3 InitScale;
    
    public void Reset()
    {
        // −1 means endless; MinFade is not set here and keeps its default of 0.
        FlashingAllTime = -1;
        MinScale = Vector3.one *0.8f;
        MaxScale = Vector3.one *1.2f;
        MaxFade = 1;
        ChangeScaleSpeed = 0.2f;
        FlashingTime = 0.2f;
     
    }
    public void Awake()
    {
        image = GetComponent<Image>();
        rawImage = GetComponent<RawImage>();
        canvasGroup = GetComponent<CanvasGroup>();
        rectTransform = GetComponent<RectTransform>();
    }
    public void Start()
    {
    }

    /// <summary>
    /// 当对象被启用时执行
    /// </summary>
    public void OnEnable()
    {
        // Each enable with PlayOnAwake starts a fresh chain from the current fade or scale.
        if (PlayOnAwake)
        {
            Open();
        }
    }
    /// <summary>
    /// 当对象被禁用时执行
    /// </summary>
    public void OnDisable()
    {
        // Each step is its own coroutine, so stopping all coroutines ends the chain.
        StopAllCoroutines();
    }
    public void Open()
    {
        // The counter grows by 0.02 per step and so counts steps rather than real seconds.
        _FlashingAllTime = 0;
        switch (flashingModuleType)
        {
            case FlashingModuleType.Fade:
                OpenFlashing();
                break;
            case FlashingModuleType.Scale:
                OpenChangeScale();
                break;
        }
    }
    /// <summary>
    /// 开始闪烁
    /// </summary>
    private void OpenFlashing()
    {
        StartCoroutine(_OpenFlashing());
    }
    /// <summary>
    /// 闪烁协程
    /// </summary>
    private IEnumerator _OpenFlashing()
    {
        // isAddFade starts false with fade at 0, so the first step goes down, clamps at MinFade
        // and turns upward. Each step moves FlashingTime / 10: with 0.2 that is 0.02, so going
        // from 0 to 1 takes 50 steps, about 1 s.
        if (isAddFade)
        {
            if (image) {
                // Colour is forced to white and only alpha varies, so any tint on the image is
                // replaced.
                image.color = new Color(1, 1, 1, fade);
            }
            if (rawImage) { 
                rawImage.color = new Color(1, 1, 1, fade);
            }
            if (canvasGroup)
            {
                canvasGroup.alpha = fade;
            }
            fade = Mathf.Clamp(fade += FlashingTime / 10, MinFade, MaxFade);
            yield return new WaitForSeconds(0.02f);
            if (fade >= MaxFade)
            {
                isAddFade = false;
            }
        }
        else
        {
            if (image) {
                image.color = new Color(1, 1, 1, fade);
            }
            if (rawImage) { 
                rawImage.color = new Color(1, 1, 1, fade);
            }
            if (canvasGroup)
            {
                canvasGroup.alpha = fade;
            }
            fade = Mathf.Clamp(fade -= FlashingTime / 10, MinFade, MaxFade);
            yield return new WaitForSeconds(0.02f);
            if (fade <= MinFade)
            {
                isAddFade = true;
            }
        }
        // With FlashingAllTime = 1 the chain runs about 50 steps before stopping.
        _FlashingAllTime += 0.02f;
        //永久
        if (FlashingAllTime < 0)
        {
            StartCoroutine(_OpenFlashing());
            yield break;
        }
        if (_FlashingAllTime < FlashingAllTime)
        {
            StartCoroutine(_OpenFlashing());
        }
    }
    /// <summary>
    /// 开始更改
    /// </summary>
    private void OpenChangeScale()
    {
        StartCoroutine(_OpenChangeScale());
    }
    /// <summary>
    /// 比例协程
    /// </summary>
    private IEnumerator _OpenChangeScale()
    {
        if (isAddScale)
        {
            // Each axis moves ChangeScaleSpeed / 10 per step: with 0.2 that is 0.02, so going from
            // 0.8 to 1.2 takes 20 steps, 0.4 s.
            rectTransform.localScale = new Vector3(Mathf.Clamp(rectTransform.localScale.x + ChangeScaleSpeed / 10, MinScale.x, MaxScale.x), Mathf.Clamp(rectTransform.localScale.y + ChangeScaleSpeed / 10, MinScale.y, MaxScale.y), Mathf.Clamp(rectTransform.localScale.z + ChangeScaleSpeed / 10, MinScale.z, MaxScale.z));
            yield return new WaitForSeconds(0.02f);
            // Flips only when all three axes sit at MaxScale; Unity's Vector3 == tolerates tiny
            // float error.
            if (rectTransform.localScale == MaxScale)
            {
                isAddScale = false;
            }
        }
        else
        {
            rectTransform.localScale = new Vector3(Mathf.Clamp(rectTransform.localScale.x - ChangeScaleSpeed / 10, MinScale.x, MaxScale.x), Mathf.Clamp(rectTransform.localScale.y - ChangeScaleSpeed / 10, MinScale.y, MaxScale.y), Mathf.Clamp(rectTransform.localScale.z - ChangeScaleSpeed / 10, MinScale.z, MaxScale.z));
            yield return new WaitForSeconds(0.02f);
            if (rectTransform.localScale == MinScale)
            {
                isAddScale = true;
            }
        }
        _FlashingAllTime += 0.02f;
        //永久
        if (FlashingAllTime < 0)
        {
            StartCoroutine(_OpenChangeScale());
            yield break;
        }
        if (_FlashingAllTime < FlashingAllTime)
        {
            StartCoroutine(_OpenChangeScale());
        }
    }
}
