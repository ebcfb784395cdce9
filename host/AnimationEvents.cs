using UnityEngine;

namespace Host
{
    // The animation events that the game's flow waits for, fired as the clips would fire them.
    public partial class GameHost
    {
        story currentStory;
        float storyPlayed;

        void FireAnimationEvents()
        {
            // The story comic's clip ends with the event story.stop(1) after it has played for a while.
            if (currentStory && currentStory.isActiveAndEnabled && currentStory.storyAnimator.speed != 0)
            {
                storyPlayed += Time.unscaledDeltaTime;
                if (storyPlayed >= 3f)
                {
                    storyPlayed = 0;
                    currentStory.stop(1);
                }
            }
        }
    }
}
