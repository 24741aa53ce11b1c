/*
 * Declares an event signature carrying item data (kind, name and effect value), along with the
 * three item kinds.
 */
using UnityEngine;

public delegate void ItemReceivedEventHandler(ItemInformation item_information);

[System.Serializable]
public struct ItemInformation
{
    public ItemKind kind;
    public string item_name;
    public float effect;
}

public enum ItemKind
{
    Normal,
    Rare,
    Attack,
}
