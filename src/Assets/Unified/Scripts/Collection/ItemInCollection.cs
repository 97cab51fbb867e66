/*
 * Holds a quantity; UserCollection builds one with quantity 1 for each unlocked id.
 */
using System;

[Serializable]
public class ItemInCollection
{
    public int Quantity;
}
