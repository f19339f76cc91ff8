/*
 * Level icon that can show a selection marker and be tinted gray when disabled; the marker starts
 * hidden after initButton.
 */
using UnityEngine;

public class IcoOneLvlScript : TORVOROButtonBaseScript
{
    public GameObject selectedObj;

    private UISprite backgroundMain;

    protected override void initButton()
    {
        if (backgroundMain == null)
        {
            backgroundMain = GetComponent<UISprite>();
        }

        backgroundMain = GetComponent<UISprite>();
        selectedObj.SetActive(false);
    }

    public void refreshAndSelect(bool isSelected)
    {
        selectedObj.SetActive(isSelected);
    }

    public void setAsDisabled(bool isDisabled)
    {
        // The sprite is fetched here as well, so the tint works even if initButton has not run
        // yet.
        if (backgroundMain == null)
        {
            backgroundMain = GetComponent<UISprite>();
        }

        if (isDisabled)
        {
            backgroundMain.color = Color.gray;

        } else
        {
            backgroundMain.color = Color.white;
        }
    }
}
