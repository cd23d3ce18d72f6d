/*
 * Runs the sort-one-item interaction. RubbishItem calls SelectRubbish once its own fly-in tween
 * ends, which makes only the trash cans clickable and shows the item's name. A click on a can then
 * calls SelectTrashCan to score the pairing and animate the item into that can. Colliders are
 * switched between the two groups, so clicks alternate item, can, item. Scoring goes through
 * GarbageSortingUIMgr.Grade, whose setter also counts the sorted item.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEngine.GraphicsBuffer;

public class GarbageSortingMgr : MonoBehaviour
{
    public enum TrashCanType
    {
        FeiKeRan,
        DaXing,
        RongJi,
        Guan,
        SuLiaoPing,
        KeRan,
    }

    public static GarbageSortingMgr Instance { get; private set; }
    public RubbishItem CurrentRubbishItem;
    public TrashCanItem[] trashCanItems;
    public RubbishItem[] rubbishItems;
    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset. Start fills the same
    /// arrays again at runtime.
    /// </summary>
    public void Reset()
    {
        trashCanItems = GetComponentsInChildren<TrashCanItem>();
        rubbishItems = GetComponentsInChildren<RubbishItem>();
    }
    public void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    public void Start()
    {
        trashCanItems = GetComponentsInChildren<TrashCanItem>();
        rubbishItems = GetComponentsInChildren<RubbishItem>();
    }
    public void OnEnable()
    {
    }
    /// <summary>
    /// Turns every can's collider on and every item's collider off, so the next hit must be a can.
    /// CurrentRubbishItem holds the item that SelectTrashCan will score.
    /// </summary>
    public void SelectRubbish( RubbishItem rubbishItem)
    {
        TransformHelper.RenvaDexFindChild<AudioPlayer>(transform, "ClickAudio").Play();
        for (int i = 0; i < trashCanItems.Length; i++)
        {
            trashCanItems[i].SetBoxCollider(true);

        }

        for (int i = 0; i < rubbishItems.Length; i++)
        {
            rubbishItems[i].SetBoxCollider(false);
        }

        TransformHelper.RenvaDexShowHideFindChild(GarbageSortingUIMgr.Instance.transform,"RubbishName").Show();
        TransformHelper.RenvaDexTextMeshProFindChild(GarbageSortingUIMgr.Instance.transform, "RubbishNameText").text = rubbishItem.RubbishItemName;
        CurrentRubbishItem = rubbishItem;
    }

    /// <summary>
    /// Set for the whole tween chain and cleared only when the final shrink ends. Further can
    /// clicks during the 0.7 s plus 0.4 s of tweens are dropped.
    /// </summary>
    bool isSelectTrashCan;
    public void SelectTrashCan( TrashCanItem trashCanItem)
    {
        if (isSelectTrashCan)
        {
            return;
        }
        isSelectTrashCan = true;
        TransformHelper.RenvaDexFindChild<AudioPlayer>(transform, "ClickAudio").Play();
        TransformHelper.RenvaDexShowHideFindChild(GarbageSortingUIMgr.Instance.transform, "RubbishName").Hide();
        // A match adds 10 and a mismatch subtracts 5. With 12 items the grade can range from -60
        // to 120.
        if (CurrentRubbishItem.trashCanType== trashCanItem.trashCanType)
        {
            TransformHelper.RenvaDexFindChild<AudioPlayer>(transform, "AwardedMarks").Play();
            trashCanItem.ScoreChange.Show();
            TransformHelper.RenvaDexShowHideFindChild(trashCanItem.ScoreChange.transform, "AwardedMarks").Show();
            GarbageSortingUIMgr.Instance.Grade += 10;
        }
        else
        {
            TransformHelper.RenvaDexFindChild<AudioPlayer>(transform, "Deduction").Play();
            trashCanItem.ScoreChange.Show();
            TransformHelper.RenvaDexShowHideFindChild(trashCanItem.ScoreChange.transform, "Deduction").Show();
            GarbageSortingUIMgr.Instance.Grade -= 5;
        }
        CurrentRubbishItem.transform.DOScale(Vector3.one * 0.8f, 0.7f);
        trashCanItem.RubbishAnim.Play("shaking");
        // The first leg takes 0.7 s to the can's Arrows child while shrinking to 0.8. On
        // completion, colliders revert so items are clickable again. The second leg then moves the
        // item into the can while scaling it to zero over 0.4 s.
        CurrentRubbishItem.transform.DOMove(TransformHelper.RenvaDexFindChild(trashCanItem.transform, "Arrows").position, 0.7f).OnComplete(()=> 
        {
            for (int i = 0; i < trashCanItems.Length; i++)
            {
                trashCanItems[i].SetBoxCollider(false);
            }

            for (int i = 0; i < rubbishItems.Length; i++)
            {
                rubbishItems[i].SetBoxCollider(true);
            }
            CurrentRubbishItem.transform.DOMove(trashCanItem.transform.position, 0.4f);
            CurrentRubbishItem.transform.DOScale(Vector3.zero, 0.4f).OnComplete(() =>
            {
                isSelectTrashCan = false;
            });
        });
    }

}
