/*
 * Empty abstract layer that inherits all service, score and purchase behaviour from
 * TORVOROMobileServices.
 */
using UnityEngine;
using SA.Common.Pattern;

public abstract class TORVOROStandard : TORVOROMobileServices
{
    

}
