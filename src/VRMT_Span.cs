using UnityEngine;

/// <summary>
/// On the collider that covers a whole span.
/// </summary>
public class VRMT_Span : MonoBehaviour
{
	public VRMT_SpanPointEntity startEntity;
}
