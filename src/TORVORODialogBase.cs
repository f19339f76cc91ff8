using UnityEngine;

/// <summary>
/// Dialog with a title, a message and OK / NO buttons; a button reports DialogOK or DialogCancel to
/// the delegate and closes the dialog.
/// </summary>
public class TORVORODialogBase : TORVORODialog
{
	public UILabel lTitle;
	public UILabel lMessage;

	public GameObject btnOK;
	public GameObject btnNO;

	public void setTexts(string title, string message)
	{
		if (lTitle != null)
			lTitle.text = title;
		if (lMessage != null)
			lMessage.text = message;
	}

	public TORVORODialogBase setStateForButtonOK(bool isVisible = true)
	{
		if (btnOK != null)
			btnOK.SetActive(isVisible);
		return this;
	}

	public TORVORODialogBase setStateForButtonNO(bool isVisible = true)
	{
		if (btnNO != null)
			btnNO.SetActive(isVisible);
		return this;
	}

	public TORVORODialogBase setStateForTitle(bool isVisible = true)
	{
		if (lTitle != null)
			lTitle.gameObject.SetActive(isVisible);
		return this;
	}

	public void onClickedOK()
	{
		onClickedButton(TORVORODialogButtonType.DialogOK);
	}

	public void onClickedNO()
	{
		onClickedButton(TORVORODialogButtonType.DialogCancel);
	}

	private void onClickedButton(TORVORODialogButtonType whatClicked)
	{
		if (delegateReturnDialog != null)
			delegateReturnDialog(0, whatClicked, returnDialogObject(whatClicked));
		else if (delegateDialog != null)
			delegateDialog(0, whatClicked);

		onHide();
	}
}
