using UnityEngine;

public enum UpgradeColumnType
{
    RED,
    YELLOW,
    GREEN,
    BROWN,
    PURPLE,
    BLUE
}
