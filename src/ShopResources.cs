/*
 * An empty enumeration: ShopResources declares no members, so only zero exists.
 */
using UnityEngine;

public enum ShopResources
{
}
