/*
 * Sets one sprite either to an upgrade image from FactorySprite or to an action image from
 * GlobalSprites, chosen by GameIds value.
 */
using UnityEngine;

public class ShowPlayerLevel : MonoBehaviour
{
    public UI2DSprite mainSprite;

    public void initAs(GameIds type)
    {
        mainSprite.sprite2D = FactorySprite.factory().getUpgrade((int)type);
    }

    public void initAsAction(GameIds type)
    {
        mainSprite.sprite2D = GlobalSprites.factory().getActionItem((int)type);
    }
}
