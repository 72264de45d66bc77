/*
 * Declares quality tiers spaced 100 apart and two currency kinds.
 */
using UnityEngine;

public enum Quality
{
    None = 0,
    Low = 100,
    Medium = 200,
    High = 300,
}

public enum GoodType
{
    Coin,
    Gem
}
