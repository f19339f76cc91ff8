/*
 * Panels come from create, which loads a prefab from Resources, instantiates it under the last
 * UIRoot, caches it by name and returns it inactive. onShow then takes an id, pushes the panel on
 * the TORVORO UI stack, runs onAwake once and refreshes counters, the show hook and tabs. It
 * activates the object last, so OnEnable plays inAnimationName. onHide pops the stack, deactivates
 * the object and, depending on flags, drops delegates or destroys the panel and its cache entry.
 * Key input reaches only the panel whose id is the active UI id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base panel: shows and hides with an animation, sits on the TORVORO UI stack under a unique id, and
/// forwards close clicks to dialog delegates. Instances created through create are cached by name
/// in a static dictionary.
/// </summary>
public class TORVOROGuiPanelInterface : TORVOROFunctionsBase
{
	
	
	/// <summary>
	/// Shared by all panel types and keyed by object name, which is customName or the resource
	/// path.
	/// </summary>
	private static Dictionary<string, TORVOROGuiPanelInterface> createdInstance = new Dictionary<string, TORVOROGuiPanelInterface>();

    protected bool wasAlreadyCreated = false;

    public string inAnimationName;
    
    [HideInInspector]
    public bool destroyOnHide = false;
    
    [HideInInspector]
    public bool removeDelegatesOnHide = true;

    public TORVOROTabBarProvider tabBar;

    protected Animator panelAnimator;
    protected GameObject mainUIPanel;

    /// <summary>
    /// Re-entry guard around popping the stack and hiding the tab bar. It is cleared before
    /// deactivation; after that the activeSelf check stops repeat calls.
    /// </summary>
    private bool isClosing = false;

    //delegates  
    protected DelegateOnDialogClicked delegateDialog = null;
    protected DelegateOnDialogClickedWithReturn delegateReturnDialog = null;

    /// <summary>
    /// -1 until the first show; a custom id of 1000 or more set earlier is kept.
    /// </summary>
    private int torvoroGUIPanelId = -1;
    

    public virtual TORVOROGuiPanelInterface onShow()
    {
		// The Animator is looked up only on the first show and set to unscaled time, so panel
		// animations play while Time.timeScale is 0.
		if(panelAnimator == null){
			panelAnimator = GetComponent<Animator>();
			if(panelAnimator != null){
				panelAnimator.StopPlayback();
				panelAnimator.enabled = true;
				panelAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
				
				Transform tmpTransF = transform.Find("MainUIPanel");
				if(tmpTransF != null){
					mainUIPanel = tmpTransF.gameObject;
				}
				
			}
		}
        generateUniqueId();

        // An already visible panel is only refreshed; it is not pushed on the UI stack again.
        if (gameObject.activeSelf)
        {
            if(!wasAlreadyCreated)
            {
                onAwake(TORVORO.data());
                wasAlreadyCreated = true;
            }
            updateCounters();
            onShowUpdate();
            updateTabs();
            return this;
        }

        // Coroutines left from an earlier showing are stopped before the push.
        StopAllCoroutines();
        TORVORO.pushUI(torvoroGUIPanelId, this);

        if (!wasAlreadyCreated)
        {
            onAwake(TORVORO.data());
            wasAlreadyCreated = true;
        }

        onShowUpdate();

        updateCounters();
        updateTabs();
        
        // Activation comes last, so OnEnable plays the in-animation after the content is
        // refreshed.
        gameObject.SetActive(true);
        return this;
    }

    void OnEnable()
    {
		// Runs on every activation; before the first onShow, panelAnimator is null and no
		// animation plays.
		playAnimation(inAnimationName);
        onEnable();
    }

    protected virtual void onEnable()
    { 
    }

    public virtual void onHide()
    {
        // Unity's == treats a destroyed object as null. An already hidden panel returns here, so
        // the stack is popped once per showing.
        if(this == null || gameObject == null || !gameObject.activeSelf)
            return;

        if (isClosing)
            return;

		isClosing = true;
        TORVORO.popUI(torvoroGUIPanelId);
        
        if(tabBar != null)
        {
            tabBar.onHide();
        }
        
        if(mainUIPanel != null)
        {
			if(inAnimationName != null && inAnimationName.Length > 0){
				mainUIPanel.transform.localScale = Vector3.zero;
			}
        }

		isClosing = false;
        gameObject.SetActive(false);

        //clear delegates
        if (removeDelegatesOnHide)
        {
            // Delegates set for one showing do not fire on later ones unless set again.
            delegateDialog = null;
            delegateReturnDialog = null;
        }

        //destroy from static list
        if (destroyOnHide)
        {
            // The cache entry is removed first, so the next create builds a new instance.
            removeUI(gameObject.name);
            DestroyImmediate(gameObject);
        }
    }

    public virtual void onClickClose()
    {
        // Only one delegate runs, the returning one taking precedence, with index -1 and the close
        // type; the panel hides either way.
        if (delegateReturnDialog != null)
            delegateReturnDialog(-1, TORVORODialogButtonType.DialogClose, returnDialogObject(TORVORODialogButtonType.DialogClose));
        else if(delegateDialog != null)
            delegateDialog(-1, TORVORODialogButtonType.DialogClose);

        onHide();
    }


    //registering custom onClick methods
    public void setDelegate(DelegateOnDialogClicked newDel)
    {
        delegateDialog = newDel;
    }

    public void setDelegateWithReturn(DelegateOnDialogClickedWithReturn newDel)
    {
        delegateReturnDialog = newDel;
    }

    protected virtual object returnDialogObject(TORVORODialogButtonType whatClicked)
    {
        //e.g. andro store purchase response
        return null;
    }

    //refresh normal counters and internal values
    public virtual void updateCounters()
    {
        TORVORO.instance().refreshCounters();
    }

    //this method is potential overriden, when you want to update counters but you don't have normal values like that.
    //example: make it always active when you don't have wallet or cash on hand.
    public virtual void onShowUpdate()
    {
    }

    //updating tab status for current showing panel
    protected virtual void updateTabs()
    {
        if (tabBar == null)
            return;

        TORVOROBaseAbstract.d("Update and select Tab: " + tabBar.lastAndFirstTab + " for " + name);
        tabBar.selectTab(tabBar.lastAndFirstTab);
    }

    public virtual void onAwake(TORVOROData data)
    { }

    public virtual void pcInput()
    { }

    public virtual void onUpdate()
    { }

    public virtual void onLateUpdate()
    { }

    /// <summary>
    /// Returns false without an Animator or with an empty name; an empty name also stops and
    /// disables the Animator.
    /// </summary>
    protected bool playAnimation(string animToPlay)
    {
        if (panelAnimator == null)
            return false;

        if (animToPlay == null || animToPlay.Length <= 0)
        {
			panelAnimator.StopPlayback();
            panelAnimator.enabled = false;
            return false;
        }
		
		panelAnimator.enabled = true;
		panelAnimator.StopPlayback(); //just in case
        // Restarts the state from its beginning at normalized time 0.
        panelAnimator.Play(animToPlay, -1, 0f);
        return true;
    }

    private void checkJoyInput()
    {
        if(!isActiveAndEnabled)
            return;

        // Only the panel whose id is the active UI id handles keys; Escape acts like the close
        // button.
        if (TORVORO.getActiveUIID() != torvoroGUIPanelId)
            return;

        //handle key input
        pcInput();

        //esc key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onClickClose();
        }
    }

    private void generateUniqueId()
    {
        // Any positive id, generated or custom, is kept across shows.
        if (torvoroGUIPanelId > 0)
            return;

        torvoroGUIPanelId = TORVORO.generateUniqueID();
    }

    /// <summary>
    /// You can overriden if you want to have different id from generateUniqueId
    /// </summary>
    /// <param name="newId"></param>
    public void setCustomUniqueId(int newId)
    {
        // Example: 999 is rejected with an error and the id is unchanged; 1000 is accepted.
        if (newId < 1000)
        {
            TORVOROBaseAbstract.e("Custom Unique id have to be bigger than 1000!");
            return;
        }

        torvoroGUIPanelId = newId;
    }

    public bool isGuiFor(int idsToCheck)
    {
        if (torvoroGUIPanelId == idsToCheck)
            return true;

        return false;
    }

    public bool isUIActive()
    {
        int idActive = TORVORO.getActiveUIID();
        // True only when the panel is active and enabled and its id is the active UI id.
        if (isActiveAndEnabled && idActive == torvoroGUIPanelId)
            return true;

        return false;
    }

    public TORVOROGuiPanelInterface openTab(int position)
    {
        if (tabBar == null)
            return this;

        tabBar.selectTab(position);
        return this;
    }

    public int getOpenedTab()
    {
        if (tabBar == null)
            return -1;

        return tabBar.lastAndFirstTab;
    }

    public TORVOROGuiPanelInterface getTab(int id)
    {
        if (tabBar == null || tabBar.guiViews == null)
            return null;

        // Out-of-range ids return null instead of throwing.
        if (id < 0 || id >= tabBar.guiViews.Length)
            return null;

        return tabBar.guiViews[id];
    }


    /******** static creation ********/

    protected static T create<T>(string pathForObject, string customName = null) where T : TORVOROGuiPanelInterface
    {
        // The lookup key is customName when given, else the resource path.
        TORVOROGuiPanelInterface guiAlreadyExist = findUI(customName != null ? customName : pathForObject);

        // A cached panel of another type is not returned, so creation continues.
        if (guiAlreadyExist != null && guiAlreadyExist is T)
        {
            return (T)guiAlreadyExist;
        }

		GameObject newUIGo = (Resources.Load(pathForObject, typeof(GameObject)) as GameObject);
		if(newUIGo == null)
        {
            TORVOROBaseAbstract.e ("Panel UI doesn't exist for " + pathForObject);
			return null;
		}
		newUIGo = UnityEngine.Object.Instantiate(newUIGo);
        T newUIObject = newUIGo.GetComponent<T>();
		if(newUIObject == null)
        {
			TORVOROBaseAbstract.e ("Did you forget to add specyfic main class for object? - " + pathForObject);
			return null;
		}
        newUIObject.name = (customName != null ? customName : pathForObject);
        // Parented under the last entry of UIRoot.list with unit scale.
        newUIObject.transform.SetParent(UIRoot.list[UIRoot.list.Count - 1].transform);
        newUIObject.transform.localScale = new Vector3(1f, 1f, 1f);

        //add to static list
        if (createdInstance == null)
            createdInstance = new Dictionary<string, TORVOROGuiPanelInterface>();

        // Dictionary.Add throws if the name is already cached, which happens when the cached panel
        // under that name was not a T.
        createdInstance.Add(newUIObject.name, newUIObject);

		// Returned inactive; onShow activates it and registers it on the stack.
		newUIObject.gameObject.SetActive(false);
		return newUIObject;
	}
	
	public static void hideAllIfExist(){
        if (createdInstance == null)
            return;
		
        try {
            // Iterates a copy because onHide with destroyOnHide removes entries. Any exception
            // ends the loop and is ignored.
            foreach (var keyValue in new List<KeyValuePair<string, TORVOROGuiPanelInterface>>(createdInstance))
            {
                TORVOROGuiPanelInterface iface = keyValue.Value;
                if (iface != null && iface != null)
                {
                    iface.onHide();
                }
            }
        }catch(Exception){
			
		}
		
	}
	
	public static void hideIfExist(string nameOfUI){

        if (createdInstance == null)
            return;

        TORVOROGuiPanelInterface iface = findUI(nameOfUI);
		if(iface != null){
			iface.onHide();
		}

	}
	
	public static void destroyAllIfExist(){
        if (createdInstance == null)
            return;
		
		// Destroys panels without calling onHide, so nothing is popped from the UI stack; the
		// cache is then replaced with an empty one.
		foreach(var keyValue in createdInstance){
			TORVOROGuiPanelInterface iface = keyValue.Value;
			if(iface != null){
                DestroyImmediate(iface.gameObject);
			}
		}
		
		createdInstance = new Dictionary<string, TORVOROGuiPanelInterface>();
	}

    private static TORVOROGuiPanelInterface findUI(string nameOfUI)
    {
        if (createdInstance == null)
            return null;

        if (createdInstance.ContainsKey(nameOfUI))
        {
            return createdInstance[nameOfUI];
        }

        return null;
    }

    private static void removeUI(string nameOfUI)
    {
        if (createdInstance == null)
            return;

        if (createdInstance.ContainsKey(nameOfUI))
        {
            createdInstance.Remove(nameOfUI);
        }
    }
}
