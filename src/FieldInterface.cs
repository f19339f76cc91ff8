/*
 * Abstract base for grid fields, which subclasses set up through initAsField and update through
 * refreshField.
 */
using UnityEngine;
using TORVOROInterfaces;

public abstract class FieldInterface : IReplacebleXYObject
{
    public abstract void initAsField(int x, int y, bool canFinish);

    public abstract void refreshField();

    protected FieldInterface()
    {
    }
}
