/*
 * Each span point is a node in a doubly linked chain of wall points, and the point holding next
 * owns the span between them. SetupSpan measures the filler piece and creates one collider that
 * covers the span. UpdateSpan then fills the distance to next with stretched copies of that piece
 * and sizes the collider to match. UpdateConstraint reruns UpdateSpan for this point and for prev,
 * since both spans touch it. The erase methods remove pieces, colliders or whole points and relink
 * or clear the neighbours. SpanPointContainer creates a shared parent object on first access.
 */
using System.Collections.Generic;
using UnityEngine;

public class VRMT_SpanPointEntity : VRMT_ConstraintListener {
    const bool OnlyOrientYaw = false;
    const float Gap = 0.0f;
    const bool StretchToFit = true;

    public VRMT_SpanPointEntity next, prev;

    [System.NonSerialized] public GameObject fillerPiece;
    [System.NonSerialized] public Vector3 origPieceLocalScale;
    [System.NonSerialized] public float origLocalScaleOnAxis;
    /// <summary>
    /// -1 means no id yet; Start then takes the next value from maxId.
    /// </summary>
    [System.NonSerialized] public int id = -1;

    /// <summary>
    /// Next free id, shared across all span points.
    /// </summary>
    static int maxId = 0;
    static Transform spanPointContainer;

    public Transform WholeSpanColliderTrans { get; private set; }

    int pieceCount;
    /// <summary>
    /// Visual copies of the filler piece along the span, with their colliders removed; pieceCount
    /// holds the count UpdateSpan last computed.
    /// </summary>
    readonly List<Transform> pieces = new List<Transform>();

    bool setup;
    Vector3 origPieceColliderSize;
    float origPieceColliderWidth;

    public static Transform SpanPointContainer {
        get {
            // Creates the container on the first read and returns that same transform afterwards.
            return spanPointContainer ?? (spanPointContainer = new GameObject("Span Point Container").transform);
        }
    }

    void Start() {
        // Runs after Instantiate, at the next frame; the load code assigns id right after
        // Instantiate, before Start, and that id is kept, with the counter moved past it.
        if (id < 0)
            id = maxId++;
        else
            maxId = Mathf.Max(maxId, id + 1);
    }

    /// <summary>
    /// Instantiates the piece once to read its local scale and collider bounds, then destroys the
    /// copy; the z axis is taken as the length axis along the span.
    /// </summary>
    public void SetupSpan(GameObject fillerPiece) {
        setup = true;
        this.fillerPiece = fillerPiece;
        GameObject go = Instantiate(fillerPiece) as GameObject;
        origPieceLocalScale = go.transform.localScale;
        origPieceColliderSize = go.collider.bounds.size;
        origPieceColliderWidth = origPieceColliderSize.z;
        origLocalScaleOnAxis = origPieceLocalScale.z;
        Destroy(go);

        // The whole-span collider is parented to this point and tied back to it through
        // VRMT_Span.startEntity.
        WholeSpanColliderTrans = (Instantiate(VRMT_GameController.me.staticStuff.wallColliderBase) as GameObject).transform;
        WholeSpanColliderTrans.parent = transform;

        var spanConstraint = WholeSpanColliderTrans.GetComponent<VRMT_Span>();

        // Without a VRMT_Span the method stops here, but setup is already true and the collider
        // exists, so UpdateSpan still works.
        if (!spanConstraint) {
            Debug.LogError("No Span constraint on the WholeSpanColliderTrans object; aborting!");
            return;
        }

        spanConstraint.startEntity = this;
    }

    public override void UpdateConstraint() {
        base.UpdateConstraint();
        // Updates both spans that touch this point: its own span to next, and prev's span that
        // ends here.
        UpdateSpan();
        if (prev) {
            prev.UpdateSpan();
        }
    }

    public void UpdateSpan(bool skipCollider = false, bool debug = false) {
        if (!setup) {
            if (debug)
                Debug.LogError("Not set up!", this);
            return;
        }
        // A point without next, such as the last one in a chain, has no span to draw.
        if (next == null)
            return;

        Vector3 myPos = transform.position;
        Vector3 targetPos = next.transform.position;

        float dist = Vector3.Distance(myPos, targetPos);


        // Counts whole pieces that fit, with at least one: a distance of 5.5 with a width of 2
        // gives 2.
        int newPiecesCount = (int)(dist / origPieceColliderWidth);
        if (newPiecesCount == 0)
            newPiecesCount = 1;

        // Pieces are added or destroyed at the end only when the count changes, so existing pieces
        // are reused.
        if (newPiecesCount != pieceCount) {
            pieceCount = newPiecesCount;
            if (pieceCount > pieces.Count) {
                int countBefore = pieces.Count;
                for (int i = 0; i < pieceCount - countBefore; i++) {
                    var go = Instantiate(fillerPiece) as GameObject;
                    foreach (var c in go.GetComponents<Collider>()) {
                        Destroy(c);
                    }
                    pieces.Add(go.transform);
                }
            } else if (pieceCount < pieces.Count) {
                int countBefore = pieces.Count;
                for (int i = countBefore - 1; i >= pieceCount; i--) {
                    Destroy(pieces[i].gameObject);
                    pieces.RemoveAt(i);
                }
            }
        }

        var diffVect = (targetPos - myPos).normalized;

        Quaternion pieceRotation = Quaternion.LookRotation(diffVect);
        Quaternion wholeColliderRot = pieceRotation;

        // Spreads the leftover length evenly: a distance of 5.5, a width of 2 and 2 pieces give 2
        // + (5.5 - 4) / 2 = 2.75 per piece, and z scale becomes 2.75 / 2 times the original.
        float updatedSpanEntityLength = origPieceColliderWidth + (dist - origPieceColliderWidth * pieceCount) / pieceCount;
        float updatedSpanEntityLocalScaleOnZAxis = updatedSpanEntityLength / origPieceColliderWidth * origLocalScaleOnAxis;

        for (int i = 0; i < pieces.Count; i++) {
            // Piece i is placed i piece-lengths from this point toward next, so the pieces tile
            // the span.
            Vector3 newPos = myPos + diffVect * updatedSpanEntityLength * i;
            pieces[i].position = newPos;
            pieces[i].rotation = pieceRotation;
            pieces[i].localScale = new Vector3(origPieceLocalScale.x, origPieceLocalScale.y, updatedSpanEntityLocalScaleOnZAxis);
        }
        // With skipCollider, only the visual pieces move and the whole-span collider stays where
        // it was.
        if (skipCollider)
            return;

        WholeSpanColliderTrans.rotation = wholeColliderRot;
        WholeSpanColliderTrans.position = Vector3.Lerp(myPos, targetPos, 0.5f);
        // The collider sits at the midpoint, its z scale is the full distance, and x and y keep
        // the piece collider's size.
        WholeSpanColliderTrans.localScale = new Vector3(origPieceColliderSize.x, origPieceColliderSize.y, dist);
    }

    /// <summary>
    /// Removes the span from here to next. next is destroyed if nothing follows it, otherwise only
    /// its prev is cleared. This point is destroyed if nothing precedes it, otherwise it loses its
    /// collider and next link.
    /// </summary>
    public void EraseSpan() {
        DestroyPieces();
        if (next) {
            if (!next.next) {
                Destroy(next.gameObject);
            } else {
                next.prev = null;
            }
        }

        if (!prev) {
            Destroy(gameObject);
        } else {
            Destroy(WholeSpanColliderTrans.gameObject);
            next = null;
        }
    }

    void DestroyPieces() {
        foreach (Transform t in pieces) {
            Destroy(t.gameObject);
        }
        pieces.Clear();
        pieceCount = 0;
    }

    /// <summary>
    /// A middle point links prev straight to next and rebuilds prev's span. At a chain end, the
    /// span to the single neighbour is taken down, along with that neighbour if it would be left
    /// unlinked. This point's own GameObject is not destroyed here.
    /// </summary>
    public void EraseSpanPoint() {
        DestroyPieces();

        if (next && prev) {
            prev.next = next;
            next.prev = prev;
            prev.UpdateSpan();
        } else if (prev && !next) {
            prev.DestroyPieces();
            if (prev.prev == null) {
                Destroy(prev.gameObject);
            } else {
                Destroy(prev.WholeSpanColliderTrans.gameObject);
                prev.next = null;
            }
        } else if (next && next.next == null) {
            Destroy(next.gameObject);
        }
    }
}
