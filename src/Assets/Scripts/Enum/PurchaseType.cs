/*
 * Two purchase currencies with implicit values, Gold 0 and Dia 1.
 */
using UnityEngine;

public enum PurchaseType
{
    Gold,
    Dia
}
