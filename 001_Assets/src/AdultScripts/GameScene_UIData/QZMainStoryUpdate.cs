/*
 * Keeps a chapter counter that starts at 1 and loads the chapter before or after it; stepping back
 * stops at 1.
 */
using UnityEngine;

public class MainStoryUpdate : AllWndEvent {

    private int currchpter = 1;



    private void ShowLastStory() {
        if (currchpter > 1) {
            currchpter--;
            StoryManager.getInstance().LoadStoryChapter(currchpter);
        }
    }

    private void ShowNextStory() {
        currchpter++;
        StoryManager.getInstance().LoadStoryChapter(currchpter);
    }

}
