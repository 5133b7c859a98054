/*
 * Holds the playlist as a static list of chapters, where each chapter is an ordered list of
 * interface actions; currentChapterIndex picks the active chapter and each instance's currentIndex
 * marks its place. ProccessAction moves through the list and hands each action to Proccess, which
 * either starts a game through the navigation event system or queues a movie in MovieConfig. At
 * the end of a chapter it moves on to the next chapter, or it resets progress and reloads the
 * Interface scene. Progress goes to ActionListSave only on MOVIE and JUMPER actions, and Reset and
 * MainInterface read it back into currentIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.CapitolInterface;
using SelbeRio.Interface.Navigation;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.Video;


namespace SelbeRio.Interface.InterfacePlayList
{
    public class ActionList
    {
        /// <summary>
        /// Index into chapters of the active chapter, and -1 means none is selected. Callers set a
        /// valid index before reading currentChapter, because its getter checks only the upper
        /// bound.
        /// </summary>
        public static int currentChapterIndex = -1;

        /// <summary>
        /// Raised by ProccessAction when a non-owner reaches the end of a chapter that is not the
        /// last one. MainInterface.Start clears it and opens the buy box after the Interface scene
        /// reloads.
        /// </summary>
        public static bool trialEnd = false;

        public static List<ActionList> chapters = new List<ActionList>();

        /// <summary>
        /// Yields null once the index runs past the last chapter, e.g. index 3 with 3 chapters.
        /// </summary>
        public static ActionList currentChapter
        {
            get
            {
                if (currentChapterIndex < ActionList.chapters.Count)
                {
                    return ActionList.chapters[currentChapterIndex];
                }
                else
                {
                    return null;
                }
            }
        }

        public int currentIndex =0;

        List<InterfaceAction> actions;

        private ActionList(List<InterfaceAction> actions)
        {
            this.actions = actions;
        }

        /// <summary>
        /// Appends a chapter and returns its index in chapters, so the first call returns 0.
        /// </summary>
        public static int AddCapitol(List<InterfaceAction> tempActions)
        {
            ActionList.chapters.Add(new ActionList(tempActions));
            return ActionList.chapters.Count - 1;
        }

        /// <summary>
        /// Clamps to the last action when currentIndex is at or past the end, e.g. index 5 in a
        /// 4-action list returns actions[3].
        /// </summary>
        public InterfaceAction CurrentAction
        {
            get
            {
                if (currentIndex < actions.Count)
                {
                    return actions[currentIndex];
                }
                else
                {
                    return actions[actions.Count - 1];
                }
            }
        }

        /// <summary>
        /// Passing false replays the action at the current index. That is how a new chapter starts
        /// at action 0 and how auto-play resumes a saved position.
        /// </summary>
        public void ProccessAction(bool advanceBeforeProccess = true)
        {
            Debug.Log("Action list processing called!");
                
            if (advanceBeforeProccess)
            {
                currentIndex++;
            }

            if (currentIndex < actions.Count)
            {
                // NONE entries use up a step but dispatch nothing, and the save check below also
                // passes them over.
                if (CurrentAction.type != ActionType.NONE)
                {
                    Proccess(CurrentAction);
                }
            }
            else
            {
                // Past the end: clamp back into the list and walk back over trailing NONE entries,
                // e.g. 6 actions whose last is NONE leave currentIndex at 4.
                currentIndex = actions.Count - 1;

                while (CurrentAction.type == ActionType.NONE)
                {
                    currentIndex--;
                }

                // The last chapter is finished, e.g. chapter index 2 of 3 chapters, so the whole
                // playlist wraps to chapter 0, action 0. This branch does not return, so the save
                // check below runs against action 0.
                if (ActionList.currentChapterIndex + 1 >= chapters.Count)
                {
                    Debug.Log("end reached, resetting progress!");
                    ActionList.currentChapterIndex = 0;
                    currentIndex = 0;

                    ActionListSave.getInstance().currentChapterIndex = 0;
                    ActionListSave.getInstance().currentActionIndex = 0;
                    ActionListSave.getInstance().applySettingsChange();

                    Navigator.getInstance().LoadLevel("Interface");
                }
                else
                {
                    // Owners go straight into the next chapter, starting at 0 without advancing.
                    // The return skips the save step for the old chapter.
                    if (SaveDataManager.getInstance().OwnsFullVersion)
                    {
                        ActionList.currentChapterIndex++;
                        ActionList.currentChapter.currentIndex = 0;
                        ActionList.currentChapter.ProccessAction(false);
                        return;
                    }
                    else
                    {
                        // Non-owners stop here: progress resets to the start, and trialEnd makes
                        // the reloaded menu offer the purchase.
                        Debug.Log("TRIAL end reached, resetting progress!");
                        ActionList.currentChapterIndex = 0;
                        currentIndex = 0;

                        ActionListSave.getInstance().currentChapterIndex = 0;
                        ActionListSave.getInstance().currentActionIndex = 0;
                        ActionListSave.getInstance().applySettingsChange();

                        ActionList.trialEnd = true;
                        Navigator.getInstance().LoadLevel("Interface");
                        return;
                    }
                }
            }

            // Only MOVIE and JUMPER positions are saved, so a resumed session restarts from the
            // latest movie or jumper rather than from a game.
            if (CurrentAction.type == ActionType.MOVIE || CurrentAction.type == ActionType.JUMPER)
            {
                ActionListSave.getInstance().currentChapterIndex = ActionList.currentChapterIndex;
                ActionListSave.getInstance().currentActionIndex = currentIndex;
                ActionListSave.getInstance().applySettingsChange();
            }
        }

        /// <summary>
        /// Moves forward without dispatching anything. At the last action it returns false and
        /// leaves currentIndex unchanged.
        /// </summary>
        public bool NextAction()
        {
            if (currentIndex + 1 >= actions.Count)
            {
                return false;
            }
            else
            {
                currentIndex++;
                return true;
            }
        }

        /// <summary>
        /// An out-of-range index returns null through the caught exception instead of throwing.
        /// </summary>
        public InterfaceAction getActionAt(int index)
        {
            try
            {
                return actions[index];
            }catch
            {
                return null;
            }
        }

        /// <summary>
        /// Linear search that compares each action's parsed element with the given one on type and
        /// numeric ID. Actions whose parseName returns null are passed over, and no match throws.
        /// </summary>
        public InterfaceAction getActionFromElement(IElement activeELement)
        {
            for(int i=0; i<actions.Count; i++)
            {
                InterfaceAction act = actions[i];
                VirtualElement e = (VirtualElement)act.parseName();
                if (e != null)
                {
                    if (e.isSameElementMetadata(activeELement))
                    {
                        return act;
                    }
                }
            }

            throw new Exception("Could not find action with same definition as element!");
        }

        /// <summary>
        /// A missing match throws inside getActionFromElement, so currentIndex changes only when an
        /// action is found.
        /// </summary>
        public void setCurrentActionFromElement(IElement activeELement)
        {
            InterfaceAction act = getActionFromElement(activeELement);

            int index = actions.IndexOf(act);
            currentIndex = index;
        }

        /// <summary>
        /// GAME and JUMPER actions start navigation to their target, using the GAME_DIFICULTY
        /// target type for that subtype. Every other action is played as a movie named target plus
        /// ".mp4".
        /// </summary>
        private void Proccess(InterfaceAction targetAction)
        {
            Debug.Log("Processing:" + targetAction);
            if (targetAction.type == ActionType.GAME || targetAction.type==ActionType.JUMPER)
            {
                if (targetAction.subType == ActionSubType.GAME_DIFICULTY)
                {
                    NavigationEventParams navParams = new NavigationEventParams(NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.GAME_DIFICULTY, targetAction.target);
                    NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(navParams);
                }
                else
                {
                    NavigationEventParams navParams = new NavigationEventParams(NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.GAME, targetAction.target);
                    NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(navParams);
                }
            }
            else
            {
                if (targetAction.subType == ActionSubType.PART)
                {
                    // PART movies also pass true for showControlUI; both calls are skippable and
                    // use the loading screen.
                    MovieConfig.Create(targetAction.target + ".mp4", string.Empty, string.Empty,true,true,true);
                }
                else
                {
                    MovieConfig.Create(targetAction.target + ".mp4", string.Empty, string.Empty, true, true);
                }

                // Inside a video player scene, the running player re-reads the new config in
                // place. Elsewhere a MOVIE navigation event is dispatched, and the movie itself
                // travels in MovieConfig rather than in the event.
                if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="VideoPlayer" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "AndroidVideoPlayer")
                {
                    GameObject.FindObjectOfType<FullscreenPlayer>().GetConfig();
                }
                else
                {
                    NavigationEventParams navParams = new NavigationEventParams(NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.MOVIE, string.Empty);
                    NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(navParams);
                }
            }
        }

        /// <summary>
        /// Restarts at 0 unless the saved chapter matches, in which case the saved action index is
        /// restored. The check uses the static currentChapterIndex, not this instance's own
        /// position in chapters.
        /// </summary>
        public void Reset()
        {
            this.currentIndex = 0;
            if (ActionList.currentChapterIndex == ActionListSave.getInstance().currentChapterIndex)
            {
                currentIndex = ActionListSave.getInstance().currentActionIndex;
            }
        }
    }
}
