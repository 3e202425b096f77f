/*
 * Base class whose UpdateConstraint does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class VRMT_ConstraintListener : MonoBehaviour
{
	public virtual void UpdateConstraint()
	{
	}
}
