/*
 * Holds where one item sits as a mutable struct field. The constructor copies all four arguments
 * into ItemStru, and the struct starts with default values before that.
 */
using UnityEngine;

public class ItemBaseClass
{
    public ItemStru mItemStru;
    public ItemBaseClass(int type, int oldpos, int partnerid, string name)
    {
        mItemStru.type = type;
        mItemStru.oldpos = oldpos;
        mItemStru.partnerid = partnerid;
        mItemStru.name = name;
    }
    public struct ItemStru
    {
        public int type; //类型  0型：装备  1型：背包  2型修炼
        public int oldpos; //原始栏位
        public int partnerid; //伙伴ID
        public string name;// 装备的名字
    }
}
