/*
 * Slides a RectTransform horizontally in fixed steps within a range, tweening each move over 0.5 s
 * with DOTween and toggling two buttons found by name from the root. vector2.x is the lower bound
 * and vector2.y the upper, and isMove blocks new moves until the current tween completes.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 黄金分割
/// </summary>
public class GoldenSectionDisplay : MonoBehaviour
{
    public Vector2 vector2;
    public float DisplacementDistance;
    public RectTransform Traget;
    public bool isMove;

    public void LeftMove()
    {
        if (isMove) return;
        // Adds the distance, and button visibility uses this destination x rather than the current
        // position. With range (−600, 600), distance 300 and a start at 300, x becomes 600:
        // LeftBut hides (0 < 100) and RightBut shows (1200).
        float x = Mathf.Clamp(Traget.localPosition.x + DisplacementDistance, vector2.x, vector2.y);
        isMove = true;
        Traget.DOLocalMove(new Vector3(x, Traget.localPosition.y, Traget.localPosition.z), 0.5f).OnComplete(() =>
        {
            isMove = false;
        });
        Debug.Log(Mathf.Abs(x - vector2.y));
        if (Mathf.Abs(x - vector2.y) < 100)
        {
            transform.root.RenvaDexFindChild("LeftBut").gameObject.SetActive(false);
        }
        else
        {
            transform.root.RenvaDexFindChild("LeftBut").gameObject.SetActive(true);
        }
        if (Mathf.Abs(x - vector2.x) < 100)
        {
            transform.root.RenvaDexFindChild("RightBut").gameObject.SetActive(false);
        }
        else
        {
            transform.root.RenvaDexFindChild("RightBut").gameObject.SetActive(true);
        }
    }
    public void RightMove()
    {
        if (isMove) return;
        // Subtracts the distance; with the same range, going from −300 to −600 hides RightBut and
        // shows LeftBut.
        float x = Mathf.Clamp(Traget.localPosition.x - DisplacementDistance, vector2.x, vector2.y);
        isMove = true;
        Traget.DOLocalMove(new Vector3(x, Traget.localPosition.y, Traget.localPosition.z), 0.5f).OnComplete(() => {
            isMove = false;
        });
        Debug.Log(Mathf.Abs(x - vector2.y));
        if (Mathf.Abs(x - vector2.y) < 100)
        {
            transform.root.RenvaDexFindChild("LeftBut").gameObject.SetActive(false);
        }
        else
        {
            transform.root.RenvaDexFindChild("LeftBut").gameObject.SetActive(true);
        }
        if (Mathf.Abs(x - vector2.x) < 100)
        {
            transform.root.RenvaDexFindChild("RightBut").gameObject.SetActive(false);
        }
        else
        {
            transform.root.RenvaDexFindChild("RightBut").gameObject.SetActive(true);
        }
    }
}
