/*
 * Registers its UILabel with TORVOROFontMgr and fills it with the localized text for localizeKey;
 * setNeedRefresh lets the next refreshText call load it again.
 */
using UnityEngine;

[RequireComponent (typeof(UILabel))]
public class TORVOROFont : MonoBehaviour {
    public string localizeKey;
    private UILabel labelText;
    private bool wasInitialized = false;

    private void Awake() {
        // Without a font manager labelText stays null, so refreshText never changes the label.
        if (TORVOROFontMgr.mgr() == null) {
            return;
        }

        labelText = GetComponent<UILabel>();
        if (labelText != null) {
            labelText.keepCrispWhenShrunk = UILabel.Crispness.Always;
            labelText.UpdateNGUIText();
            TORVOROFontMgr.mgr().addLabel(labelText);
        }
        refreshText();
        // The text loaded here is followed by this reset, so Start loads it a second time.
        wasInitialized = false;
    }

    private void Start() {
        refreshText();
    }

    public void setNeedRefresh() {
        wasInitialized = false;
    }


    public virtual void refreshText() {
        if (labelText == null || wasInitialized) {
            return;
        }

        if (localizeKey != null && localizeKey.Length > 0) {
            wasInitialized = true;
            labelText.keepCrispWhenShrunk = UILabel.Crispness.Always;
            labelText.UpdateNGUIText();
            labelText.text = TORVOROLocalization.Get(localizeKey);
        }

    }
}
