/*
 * Sorts partner ids by the Stage that PartnerManager.getPartnerInfo reports for each, lowest
 * first.
 */
using System.Collections.Generic;  

public class pComparer : IComparer<int>  
{
    public pComparer()  
    {
    }
    public int Compare(int x, int y)
    {
    int a=PartnerManager.getPartnerInfo(x).Stage;
    int b=PartnerManager.getPartnerInfo(y).Stage;
    return a.CompareTo(b);
    } 
}  
