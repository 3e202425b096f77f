/*
 * Two parameterless delegate types: one returns a bool, one returns nothing.
 */
namespace CurveUtilityDuplicates {
	public delegate bool EmptyBool();
	public delegate void EmptyVoid();
}
