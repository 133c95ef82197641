/*
 * Ends the current story and removes its objects, then shows the fight victory when playtype is 2.
 */
using UnityEngine;

public class StoryUpdate : AllWndEvent
{

    public int playtype;

    private void CloseCurrStroy()
    {
        StoryManager.getInstance().SetEndStory();
        StoryManager.getInstance().DestoryAllStoryObj();
        if(playtype == 2)
            NewFightManager.getInstance().ShowFightVictory(0, 1);
    }
}
