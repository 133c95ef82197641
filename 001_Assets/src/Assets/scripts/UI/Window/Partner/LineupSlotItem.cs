/*
 * Adds the id, type, index and place fields that LineupItem reads from each slot.
 */
using UnityEngine;

public class LineupSlotItem : LineupItem
{
    public int id;
    public int type;
    public int index;
    public int place;
}
