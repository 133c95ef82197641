/*
 * A ranking row: hovering shows or hides its Itemback panel through the panel's alpha, and
 * clicking opens or reuses the Heroesmenu popup near the mouse and fills it with the name and id
 * of the entry at ranking.
 */
using UnityEngine;

public class HeroesitemUpdate : MonoBehaviour {

    public int ranking = 0;
    void OnHover(bool isover)
    {
        UIPanel panel = null;
        Transform back = gameObject.transform.FindChild("Itemback");
        // Rows without an Itemback child, or without a UIPanel on it, ignore hover.
        if (back != null)
        {
            panel =back.gameObject.GetComponent<UIPanel>();
        }
        if (panel == null)
        {
            return;
        }
        if (isover)
        {
            panel.alpha = 1;
        }
        else
        {
            panel.alpha = 0;
        }
    }

    void OnClick()
    {

        GameObject newobj = GameObject.Find("Heroesmenu");
        // An existing menu is moved and refilled instead of a second one being added.
        if (newobj == null)
        {
			newobj = UIManager.AddUIPrefabObj("UI_New_JJHero", "Heroesmenu", string.Empty, false, string.Empty);
        }
        if (newobj)
        { 
            Vector3 pos = UIManager.GetWndPosbyMouse(newobj.transform);
            newobj.transform.localPosition = pos; 
            // 赋值
            int grade = JJCManager.GetHeroesStru(ranking).grade;
            string name = JJCManager.GetHeroesStru(ranking).name;
            int id = JJCManager.GetHeroesStru(ranking).id;
            newobj.GetComponent<FriendsMenuUpdate>().SetNameGrade(name, id, 0, 0, 0);
        }

    }
}
