// a delegate that is called when u finish buing some item or useage
public delegate void DelegateOnFinishBuying(bool success);
