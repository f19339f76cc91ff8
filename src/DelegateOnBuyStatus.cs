/// <summary>
/// Callback after a purchase check, saying whether the shop should be opened.
/// </summary>
public delegate void DelegateOnBuyStatus(bool needToOpenShop);
