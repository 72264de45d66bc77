/*
 * Defines a car item's purchase state and its six part categories.
 */
using UnityEngine;

public enum CarItemStatus
{
    NotBuy,
    Owned,
    Equiped
}

public enum CarItemType
{
    CarBody,
    Wheel,
    Vent,
    Or,
    Fire,
    Weapon
}
