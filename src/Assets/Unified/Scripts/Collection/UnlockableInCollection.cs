/*
 * Names one unlockable by id, and UserCollection unlocks it by that id.
 */
using System;

[Serializable]
public class UnlockableInCollection
{
    public string unlockableUniqueId;

    public UnlockableInCollection(string uniqueId)
    {
        unlockableUniqueId = uniqueId;
    }
}
