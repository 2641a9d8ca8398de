/// <summary>
/// Outcome of a purchase attempt: none yet, failed, or purchased.
/// </summary>
public enum PurchaseResult
{
	None,
	Failed,
	Purchased,
}
