/*
 * Adds nothing to TORVOROTabBarProvider; it only gives that provider its own component type.
 */
using UnityEngine;

public class UserTabBarProvider : TORVOROTabBarProvider 
{
}
