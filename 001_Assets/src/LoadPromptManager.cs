/*
 * Keeps prompt texts keyed by integer id, filled one text row at a time and read back either by id
 * or as a whole list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LoadPromptManager : MonoBehaviour {

    private Hashtable promptTable = new Hashtable();

    private static LoadPromptManager loadPromptMgr = new LoadPromptManager();
    public static LoadPromptManager getInstance()
    {
        return loadPromptMgr;
    }
    public void LoadDataFromtxt(string[] itemstr)
    {
        // Column 0 of the row is the id and column 1 the text; a repeated id overwrites the
        // earlier text.
        int id = DataManager.getInstance().ConvertToInt(itemstr[0]);
        promptTable[id] = itemstr[1];
    }

    public string GetPromptText(int sort)
    {
        string rettext = string.Empty;
        // A missing id yields string.Empty rather than null.
        if (promptTable[sort] != null)
        {
            rettext = (string)promptTable[sort];
        }
        return rettext;
    }
    public List<string> GetPromptText()
    {
        List<string> falshtxt = new List<string>();
        // Hashtable enumeration order is not id order, so the order of the returned list is
        // unspecified.
        foreach (DictionaryEntry de in promptTable)
        {
            falshtxt.Add((string)de.Value);
        }
        return falshtxt;
    }

}
