/*
 * Works as a plugin behaviour for a field object. createAs caches the owning FieldActionsScript,
 * its Field and its Animator before calling the subclass's onCreateAs, so subclasses can use those
 * fields there. checkActions and Die forward to overridable hooks. Die runs onDie first and then
 * removes the component immediately, so onDie still sees a live component.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Behaviour of one kind of field, added by FieldActionsScript to its object for the mineral types
/// listed in GameData.FieldClassComponents.
/// </summary>
public abstract class BaseFieldComponent : MonoBehaviour
{
	protected FieldActionsScript mainParent;
	protected Field parentField;
	protected Animator mAnim;
	protected MineralType activeMinType = MineralType.MineralUnknown;

	protected abstract void onCreateAs(MineralType minType, ArrayList prevData);

	protected virtual void onCheckActions(MineralType minType, int fieldX, int fieldY)
	{
	}

	protected virtual void onDie()
	{
	}

	public void createAs(FieldActionsScript parent, MineralType minType, ArrayList prevData)
	{
		mainParent = parent;
		parentField = parent.getParent();
		mAnim = parent.getAnimator();
		activeMinType = minType;
		onCreateAs(minType, prevData);
	}

	public void checkActions(MineralType minType, int fieldX, int fieldY)
	{
		onCheckActions(minType, fieldX, fieldY);
	}

	/// <summary>
	/// Always returns null here, whatever subclass is attached.
	/// </summary>
	public ArrayList getPrevComponentData()
	{
		return null;
	}

	public void Die()
	{
		onDie();
		DestroyImmediate(this);
	}

	protected void resetAnimator()
	{
		// Disables the shared Animator and leaves its state untouched. The Animator belongs to the
		// parent, so this affects the whole field object.
		mAnim.enabled = false;
	}

	public int getFieldX()
	{
		return parentField.getFieldX();
	}

	public int getFieldY()
	{
		return parentField.getFieldY();
	}
}
