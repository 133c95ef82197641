/*
 * Asks StoryManager to play story storyid, passing 0, unless storyid is 0.
 */
using UnityEngine;

public class StoryButtonUpdate : MonoBehaviour {

    public int storyid;

    private void LoadCurrStory() {
        if (storyid != 0)
            StoryManager.getInstance().SetPlayStory(storyid, 0);
    }


}
