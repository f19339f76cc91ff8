/*
 * Plain panel that uses the base show, hide and stack behaviour unchanged.
 */
using UnityEngine;

public class TORVOROGuiLoadingPanel : TORVOROGuiPanelInterface
{
    void Start()
    {
    }
}
