/*
 * Base for pooled list buttons. A grid or panel binds a data index through initAs or the setters.
 * The one-time onAwake hook runs from whichever of Awake or initAs comes first. notifyParentWithId
 * reports clicks to the registered IButtonToParentNotifier, passing the current btnID.
 */
using UnityEngine;

public abstract class TORVOROButtonBaseScript : MonoBehaviour
{
	/// <summary>
	/// -99 marks a button with no bound index; disableBtn restores it for both fields.
	/// </summary>
	protected int btnID = -99;
	protected int positionID = -99;
    protected IButtonToParentNotifier parentUI = null;
    protected bool wasAlreadyCreated = false;

    protected abstract void initButton();

    void Awake()
    {
        if (!wasAlreadyCreated)
        {
            wasAlreadyCreated = true;
            onAwake();
        }
    }

    public virtual void onAwake()
    { }

	public virtual void refreshAs(int newBtnPosId)
	{	}

	public virtual void refresh()
	{	}
	
	public virtual void onClickedButton()
	{	}

	public void disableBtn()
	{
		btnID = -99;
		positionID = -99;
	}
	
	public void setBtnPosition(int newPos)
	{
		positionID = newPos;
	}
	
	public void setBtnId(int newId)
	{
		btnID = newId;
	}
	
	public int getBtnId()
	{
		return btnID;
	}
	
	public int getBtnPosition()
	{
		return positionID;
	}

    public bool wasCreated()
    {
        return wasAlreadyCreated;
    }

	public void initAs(int position, IButtonToParentNotifier notifyParent = null)
	{
		// Both ids take the same value here; only setBtnId and setBtnPosition can make them
		// differ.
		btnID = position;
		positionID = position;
		parentUI = notifyParent;

        if (!wasAlreadyCreated)
        {
            wasAlreadyCreated = true;
            onAwake();
        }

        initButton();
	}
	
	public void notifyParentWithId(int actionID = -1)
    {
        if (parentUI == null)
        {
            TORVOROBaseAbstract.e("There is no parent - button connection. ParentUI is null");
            return;
        }
			
			
			// Both overloads are called in turn, so the parent gets two notifications per call.
			// The second also passes the GameObject, and only while Unity still reports this
			// component and its object as alive.
			parentUI.onNotifyFromButton(btnID, actionID);
			
        if(this != null && gameObject != null){
			if(parentUI != null)
				parentUI.onNotifyFromButton(btnID, actionID, gameObject);
		}
	}

    public virtual void onShowTooltip()
    {
    }
}
