using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A visitor's finger on the AR_4, AR_5, AR_8 and AR_13 exhibits.
/// </summary>
internal static class I10aHand
{
    /// Drags a piece from where it lies to a screen point and lets go there.
    public static void Drop(MoveToRect piece, Vector3 to)
    {
        var data = new PointerEventData { position = piece.transform.position };
        piece.OnBeginDrag(data);
        Input.mousePosition = data.position = to;
        piece.OnDrag(data);
        piece.OnEndDrag(data);
    }

    /// Drops a piece onto its first receiver.
    public static void Drop(MoveToRect piece)
    {
        Drop(piece, piece.TargetRects[0].transform.position);
    }
}
