/// <summary>
/// Tilt state of a mass-balance node, set by BalanceTreeNode.CalculateAllBalance.
/// </summary>
public enum BalanceTreeNodeInfoBalanceState
{
	Undefined,
	Balanced,
	Left,
	Right,
	Inconsistent
}
