/*
 * Base behaviour for game scenes that ends a game once. It stops all sound, sends a gameOver
 * analytics event and records the outro indexes in GameControl. It then advances the current
 * chapter's playlist and queues the good or bad outro movie, which returns to Interface_Capitol.
 */
using System.Collections.Generic;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.InterfacePlayList;
using SelbeRio.Sound;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

namespace SelbeRio.Interface
{
    public class MainGameScript : MonoBehaviour
    {
        protected bool gameIsDead = false;

        public virtual void die(int state)
        {
            if (gameIsDead)
            {
                Debug.LogWarning("Cannot call die more than 1 time!!!");
                return;
            }

            gameIsDead = true;
            // The scene name must contain "game" after "cap" is stripped; e.g. cap2game5 becomes
            // 2game5, which splits into 2 and 5 and gives levelIndex 5.
            int levelIndex = int.Parse(SceneManager.GetActiveScene().name.Replace("cap", string.Empty).Split(new string[] { "game" }, System.StringSplitOptions.None)[1]);

            SoundManager.getInstance().StopAll();
            Dictionary<string, object> eventInfo = new Dictionary<string, object>();
            eventInfo.Add("game", SceneManager.GetActiveScene().name);
            eventInfo.Add("state", state);
            Analytics.CustomEvent("gameOver", eventInfo);

            int targetCapIndex = ActionList.currentChapterIndex + 1;
            GameControl.lastOutroCapIndex = targetCapIndex;
            GameControl.lastOutroGameIndex = levelIndex;
            // Chapter numbers in movie names are 1-based: chapter index 1, level 5 and state 1
            // give c2o5g.mp4, and any other state gives c2o5b.mp4.
            string fullLevelIndex = "c" + targetCapIndex + "o" + levelIndex;
            if (state == 1)
            {
                fullLevelIndex += "g";
            }
            else
            {
                fullLevelIndex += "b";
            }
            NavigationEventParams navParams = new NavigationEventParams(NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.MOVIE, string.Empty);
            NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(navParams);  
        
            ActionList.currentChapter.ProccessAction();
            // Because Create runs last, the outro is left as the pending config and replaces any
            // config set during ProccessAction.
            MovieConfig.Create(fullLevelIndex + ".mp4", "Interface_Capitol",string.Empty, true, true, false, true);
         
        }
    }
}
