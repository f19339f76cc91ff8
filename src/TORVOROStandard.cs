using UnityEngine;
using UnityEngine.EventSystems;
using SA.Common.Pattern;

public abstract class TORVOROStandard : TORVOROMobileServices
{
    

}
