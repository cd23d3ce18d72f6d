/*
 * Reveals a chain of images one after another, growing each from zero width (or zero height when
 * useX is false) back to its recorded size, then activates popView. The total duration is shared
 * out in proportion to each image's length. RecordLength must already have filled lineLengthArray
 * and totalLength for the current lines.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 分段展示逐渐出现的效果
/// </summary>
public class LinePopView : MonoBehaviour
{
    /// <summary>
    /// 所有元素
    /// </summary>
    public Image[] lines;
    /// <summary>
    /// 所有元素的长度
    /// </summary>
    [SerializeField] Vector2[] lineLengthArray;
    /// <summary>
    /// 总长度
    /// </summary>
    [SerializeField, HideInInspector] float totalLength;
    public float duration = 1;
    public Transform popView;
    public bool useX = true;
    private Sequence _seq;
    public bool playOnEnable = true;

    /// <summary>
    /// 统计每一份长度以及总长度
    /// </summary>
    public void RecordLength()
    {
        // Widths are summed, or heights when the reveal grows along height.
        totalLength = 0;
        lineLengthArray = new Vector2[lines.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            lineLengthArray[i] = lines[i].rectTransform.sizeDelta;
            totalLength += useX ? lineLengthArray[i].x : lineLengthArray[i].y;
        }
    }
    /// <summary>
    /// 根据传递的参数播放显示效果
    /// </summary>
    public void Change(bool show)
    {
        if (show)
        {
            Show();
        }
        else
        {
            Reset();
        }
    }
    /// <summary>
    /// 显示动画
    /// </summary>
    public void Show()
    {
        // Killing the previous sequence keeps two tweens from driving the same rects when Show is
        // called again mid-reveal.
        _seq?.Kill();
        popView.gameObject.SetActive(false);
        _seq = DOTween.Sequence();
        for (int i = 0; i < lines.Length; i++)
        {
            var line = lines[i];
            var len = lineLengthArray[i];
            // Shares out duration by length: lengths 100 and 300 with duration 1 take 0.25 s and
            // 0.75 s. totalLength must be above zero.
            var progressDuration = useX ? (len.x / totalLength * duration) : (len.y / totalLength * duration);
            // Only the growing axis starts at 0; the other axis keeps its recorded size.
            var fromX = useX ? 0 : len.x;
            var fromY = useX ? len.y : 0;
            line.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fromX);
            line.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fromY);
            // Appended rather than joined, so each image starts growing once the previous one
            // finishes.
            _seq.Append(line.rectTransform.DOSizeDelta(len, progressDuration));
        }
        // Runs after every size tween, so popView appears only when the whole chain has been
        // drawn.
        _seq.AppendCallback(() =>
        {
            popView.gameObject.SetActive(true);
        });
        _seq.Play();
    }
    public void Reset()
    {
        // Puts every image at Show's start size at once and hides popView.
        popView.gameObject.SetActive(false);
        for (int i = 0; i < lines.Length; i++)
        {
            var line = lines[i];
            var len = lineLengthArray[i];
            var fromX = useX ? 0 : len.x;
            var fromY = useX ? len.y : 0;
            line.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fromX);
            line.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fromY);
        }
    }

    /// <summary>
    /// 检查显示动画状态-忽略动画
    /// </summary>
    public void CheckShowState()
    {
        // Shows popView right away with no tween; the lines are set to their full size, the end
        // of Show.
        popView.gameObject.SetActive(true);
        for (int i = 0; i < lines.Length; i++)
        {
            var line = lines[i];
            var len = lineLengthArray[i];
            line.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, len.x);
            line.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, len.y);
        }
    }
    private void OnEnable()
    {
        if (playOnEnable)
        {
            Show();
        }
    }
}
