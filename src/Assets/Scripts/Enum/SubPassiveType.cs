using UnityEngine;

/// <summary>
/// 서브패시브
/// </summary>
public enum SubPassiveType
{
    /// <summary>
    /// NONE is 0, so an unset field of this type reads as NONE.
    /// </summary>
    NONE,
    A,
    B,
    C,
    D,
    E,
    F,
} 
