/// <summary>
/// Non-generic intermediate base over AbstractEditWinForm&lt;ClaimCheck&gt;, from which the receipt edit form derives.
/// </summary>
public class FakeClaimCheckEditWinForm : IS.DaldeNia.UI.Common.WinForms.AbstractEditWinForm<IS.DaldeNia.Core.Data.ClaimCheck> { }
