/// <summary>
/// The answer of GUIPurchaseDialog, handed to its _OnReturnDialog listeners.
/// </summary>
public enum DialogReturn
{
	Confirm,
	Cancel
}
