/*
 * Drives the per-type behaviour of a field cell. setAs resets all child visuals and colliders,
 * then looks up a BaseFieldComponent class for the mineral in GameData.FieldClassComponents and
 * adds it to the GameObject. Data from the component being replaced passes to the new one through
 * createAs. checkActions forwards each tick's actions to the attached component. When no class is
 * mapped, the whole object is disabled.
 */
using System;
using System.Collections;
using UnityEngine;

public class FieldActionsScript : MonoBehaviour
{
	[HideInInspector]
	public Field parent;

	private Animator animScript;

	private FieldParticleEmiterScript mEmitter;

	protected BoxCollider2D mStoneCollider;

	public GameObject gas;

	public GameObject lawa;

	public GameObject water;

	public GameObject stone;

	public GameObject death;

	public GameObject teleport;

	public GameObject holder;

	public SpriteRenderer mineSprite;

	public SpriteRenderer bombSprite;

	private BaseFieldComponent addedComponent;

	private Type classAddedType;

	/// <summary>
	/// The emitter, stone collider and animator are looked up on first use and cached. Each reset
	/// then hides every child object, moves the stone back to the origin and turns its collider
	/// off.
	/// </summary>
	private void resetFieldActions()
	{
		if (mEmitter == null)
		{
			mEmitter = GetComponent<FieldParticleEmiterScript>();
		}
		if (mStoneCollider == null)
		{
			mStoneCollider = stone.GetComponent<BoxCollider2D>();
		}
		if (animScript == null)
		{
			animScript = GetComponent<Animator>();
		}
		animScript.StopPlayback();
		animScript.enabled = false;
		teleport.SetActive(false);
		death.SetActive(false);
		gas.SetActive(false);
		lawa.SetActive(false);
		water.SetActive(false);
		holder.SetActive(false);
		mineSprite.gameObject.SetActive(false);
		bombSprite.gameObject.SetActive(false);
		stone.SetActive(false);
		stone.transform.localPosition = new Vector3(0f, 0f, 0f);
		mStoneCollider.enabled = false;
		classAddedType = null;
		if (mEmitter != null)
		{
			mEmitter.stopParticles();
		}
	}

	public BoxCollider2D getStoneCollider()
	{
		return mStoneCollider;
	}

	private bool attachComponent(MineralType minType)
	{
		// Detaching happens first even when no component will be attached, so the previous type's
		// behaviour never survives a type change.
		ArrayList prevData = deteachComponent();
		if (!GameData.FieldClassComponents.ContainsKey(minType))
		{
			return false;
		}
		try
		{
			if (!GameData.FieldClassComponents.TryGetValue(minType, out classAddedType))
			{
				classAddedType = null;
			}
			if (classAddedType == null)
			{
				return false;
			}
			// Adds the component by its runtime type and then fetches it back so createAs can run
			// on it. An exception is logged and reported as failure.
			base.gameObject.AddComponent(classAddedType);
			addedComponent = (BaseFieldComponent)base.gameObject.GetComponent(classAddedType);
			addedComponent.createAs(this, minType, prevData);
		}
		catch (System.Exception ex)
		{
			TORVOROBaseAbstract.exc(ex, null);
			return false;
		}
		return true;
	}

	private ArrayList deteachComponent()
	{
		if (addedComponent == null)
		{
			deteachAllActionComponents();
			return null;
		}
		// The previous data is read before Die so it can go to the next component.
		ArrayList prevComponentData = addedComponent.getPrevComponentData();
		addedComponent.Die();
		addedComponent = null;
		classAddedType = null;
		deteachAllActionComponents();
		return prevComponentData;
	}

	/// <summary>
	/// Also kills any BaseFieldComponent not tracked in addedComponent, leaving the object with
	/// none.
	/// </summary>
	private void deteachAllActionComponents()
	{
		BaseFieldComponent[] components = GetComponents<BaseFieldComponent>();
		if (components == null)
		{
			return;
		}
		foreach (BaseFieldComponent baseFieldComponent in components)
		{
			baseFieldComponent.Die();
		}
	}

	public bool setAs(MineralType minType)
	{
		resetFieldActions();
		if (!attachComponent(minType))
		{
			disable();
			return false;
		}
		return true;
	}

	public virtual void checkActions(MineralType minType, int fieldX, int fieldY)
	{
		// Runs only while a class is attached. When the reference was lost, it is fetched again
		// from the GameObject by that type.
		if (!(classAddedType == null))
		{
			if (addedComponent == null)
			{
				addedComponent = (BaseFieldComponent)base.gameObject.GetComponent(classAddedType);
			}
			if (addedComponent != null)
			{
				addedComponent.checkActions(minType, fieldX, fieldY);
			}
			else
			{
				TORVOROBaseAbstract.e("Fatal Error - Component doesnt exist!!! - " + minType + " " + fieldX + " " + fieldY);
			}
		}
	}

	public void manualDeteach()
	{
		deteachComponent();
	}

	public void disable()
	{
		resetFieldActions();
		base.gameObject.SetActive(false);
	}

	public void destroyStone()
	{
		parent.destroyStone();
	}

	public Animator getAnimator()
	{
		return animScript;
	}

	public Field getParent()
	{
		return parent;
	}

	public FieldParticleEmiterScript getEmitter()
	{
		return mEmitter;
	}
}
