/*
 * Drives the main menu scene. Awake hooks ownership and settings events. Start reports offline
 * video problems, plays the intro once, wires the menu buttons and restores the saved chapter and
 * action into ActionList. activeCanvas tracks one canvas at a time, and opening one hides the
 * previous one. When a canvas closes, mouse capture and the chapter indicators are restored a few
 * frames later. A purchase or ownership change loads the DRM scene, and the auto-play button
 * resumes the playlist from the saved position.
 */
using SelbeRio.Common;
using SelbeRio.Data;
using SelbeRio.Events;
using SelbeRio.Interface.Android;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.InterfacePlayList;
using SelbeRio.Interface.Navigation;
using SelbeRio.Interface.UI;
using SelbeRio.Sound;
using Prime31;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace SelbeRio.Interface
{
    public class MainInterface : MonoBehaviour
    {
        #region Interface Elements
        public GameObject cuprinsButton;
        public GameObject settingsButton;
        public SettingsCanvas settingsCanvas;
        public MessageBox messageBox;
        public CuprinsCanvas cuprinsCanvas;
        public GameObject versionIndicator;
        /// <summary>
        /// Last known ownership, kept so that only a switch from not owning to owning loads the DRM
        /// scene.
        /// </summary>
        public static bool ownsGame;
        public ISettings settings;
        /// <summary>
        /// On mobile platforms, makes the intro load from streaming assets instead of the normal
        /// source.
        /// </summary>
        public bool introIsOffline;
        public bool hasIntro = true;
        /// <summary>
        /// One indicator per chapter, indexed by the saved chapter index, so it needs at least as
        /// many entries as there are chapters.
        /// </summary>
        public GameObject[] currentChapterIndicators;
        public GameObject autoPlayButton;

        [HideInInspector]
        public InterfaceCanvasElement activeCanvas;

        /// <summary>
        /// Resolution in effect before a requested change, restored if the user declines.
        /// </summary>
        Resolution oldResolution;

        //Ownership
        public BuyBox buyBox;
        public GameObject buyButton;

        #endregion

        #region Init Methods

        void Awake()
        {

            this.settings = SettingsFactory.Settings;
            // Stays -1 until Start restores the saved chapter; if the intro opens, Start returns
            // before that point.
            ActionList.currentChapterIndex = -1;

            GoogleIABManager.Reset();
            // Purchases reported by the Google billing plugin are routed to purchaseDone.
            GoogleIABManager.purchaseSucceededEvent += purchaseDone;
            ownsGame = settings.OwnsFullVersion;
            buyButton.SetActive(!ownsGame);

            settings.SettingsChanged += settingsChange;
            buyButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.showBuyBox;
        }

        void settingsChange(SettingsType type)
        {
            if(type==SettingsType.OWNS_FULL_VERSION)
            {
                // Only the switch to owning reacts, and setting ownsGame first keeps a repeated
                // event from loading DRM again.
                if (settings.OwnsFullVersion && !ownsGame)
                {
                    ownsGame = true;
                    SceneManager.LoadScene("DRM");
                }
            }

            if (type == SettingsType.BACKGROUND_VOLUME)
            {
                SoundManager.getInstance().getLayerByName("BACKGROUND").Volume = settings.backgroundVolume;
            }

            if (type == SettingsType.SFX_VOLUME)
            {
                SoundManager.getInstance().getLayerByName("SFX").Volume = settings.sfxVolume;
            }

            if (type == SettingsType.VOICE_VOLUME)
            {
                SoundManager.getInstance().getLayerByName("VOICE").Volume = settings.voiceVolume;
            }
        }

        private void purchaseDone(GooglePurchase obj)
        {
            // Ignores purchases of other products and any state other than Purchased.
            if (obj.productId == ProductConfig.getInstance().IAP_ITEM_NAME)
            {
                if (obj.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                    settings.OwnsFullVersion = true;
                    ownsGame = true;
                    SceneManager.LoadScene("DRM");
                }
            }
        }

        public void Start()
        {
            Navigator.getInstance();

            versionIndicator.SetActive(false);

            // VideoState holds a single value, so at most one of these messages opens.
            if (settings.OfflineVideoStorage)
            {
                if(VideoDownloader.VideoState==VideoDownloader.State.NO_SPACE)
                {
                    activeCanvas = messageBox;
                    messageBox.Activate(MessageBox.MessageBoxType.OK,LanguageProvider.currentLanguage.getText("NO_SPACE"));
                }

                if (VideoDownloader.VideoState == VideoDownloader.State.ERROR)
                {
                    activeCanvas = messageBox;
                    messageBox.Activate(MessageBox.MessageBoxType.OK, LanguageProvider.currentLanguage.getText("VIDEO_ERROR"));
                }

                if (VideoDownloader.VideoState == VideoDownloader.State.COULD_NOT_VERIFY)
                {
                    activeCanvas = messageBox;
                    messageBox.Activate(MessageBox.MessageBoxType.OK, LanguageProvider.currentLanguage.getText("VIDEO_COULD_NOT_VERIFY"));
                }

                if (VideoDownloader.VideoState == VideoDownloader.State.CHECKING)
                {
                    activeCanvas = messageBox;
                    messageBox.Activate(MessageBox.MessageBoxType.OK, LanguageProvider.currentLanguage.getText("VIDEO_CEHCK_NOT_RUN"));
                }
            }

            // The intro plays only once. Returning here skips the button wiring and chapter
            // restore, which run on the next load of the menu after the intro.
            if (!settings.playedIntro && hasIntro)
            {
                this.openIntro();
                return;
            }

            if (settingsButton != null && this.settingsCanvas != null)
            {
                settingsButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.settingsButtonClick;
                settingsCanvas.ElementClosed += uiElementClosed;
                settingsCanvas.ResolutionChangeRequested += resolutionChangeRequested;
            }

            if (cuprinsCanvas != null)
            {
                cuprinsCanvas.ElementClosed += uiElementClosed;
            }

            buyBox.ElementClosed += uiElementClosed;

            if (cuprinsButton != null)
            {
                cuprinsButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.cuprinsClicked;
            }

            // The saved chapter both lights its indicator and becomes the active ActionList
            // chapter, and the saved action index is restored into it.
            currentChapterIndicators[ActionListSave.getInstance().currentChapterIndex].SetActive(true);
            ActionList.currentChapterIndex = ActionListSave.getInstance().currentChapterIndex;
            ActionList.currentChapter.currentIndex = ActionListSave.getInstance().currentActionIndex;

            autoPlayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += doAutoPlay;

            // Consumed here, so the buy box opens once after a trial run reaches a chapter end.
            if(ActionList.trialEnd)
            {
                ActionList.trialEnd = false;
                showBuyBox(null, MouseEventType.CLICK);
            }
        }

        private void openIntro()
        {
            // An empty sceneToLoad means no load is pending. Otherwise checkLoadedForIntro waits
            // frame by frame and then retries.
            if (Navigator.getInstance().sceneToLoad == string.Empty)
            {
                MovieConfig.MovieType type = MovieConfig.MovieType.NORMAL;
                if(Application.isMobilePlatform && introIsOffline)
                {
                    type = MovieConfig.MovieType.STREAMING_ASSETS;
                }
                // Plays intro.mp4 and returns to Interface, skippable, with the loading screen,
                // flagged as a non-chapter video.
                MovieConfig.Create("intro.mp4","Interface", "Interface", true, true,false,false,true,type);
                // Marked as played before navigating, so the next menu load goes past the intro.
                settings.playedIntro = true;
                NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(new NavigationEventParams(NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.MOVIE, "intro"));
            }
            else
            {
                StartCoroutine(checkLoadedForIntro());
            }
        }

        private IEnumerator checkLoadedForIntro()
        {
            while (Navigator.getInstance().sceneToLoad != string.Empty)
            {
                yield return new WaitForEndOfFrame();
            }

            this.openIntro();
        }

        private void doAutoPlay(GameObject target, MouseEventType type)
        {
            if (type != MouseEventType.CLICK)
            {
                return;
            }

            // Ignored while a scene load is pending, so a click during loading dispatches nothing.
            if (Navigator.getInstance().sceneToLoad != string.Empty)
            {
                return;
            }

            // Passing false replays the saved action instead of moving past it.
            ActionList.currentChapter.ProccessAction(false);
        }

        /// <summary>
        /// Public and called with a null target from Start after a trial end; only CLICK events
        /// act.
        /// </summary>
        public void showBuyBox(GameObject target,MouseEventType type)
        {
            if(type != MouseEventType.CLICK)
            {
                return;
            }

            if (activeCanvas != null)
            {
                activeCanvas.gameObject.SetActive(false);
            }
            // Mouse capture is turned off only for the buy box; doUIElementClosed turns it back
            // on.
            MouseEventProccessor.Instance.captureEvents = false;
            activeCanvas = this.buyBox;
            this.buyBox.Activate();
        }

        private void cuprinsClicked(GameObject target, MouseEventType type)
        {
            if (type != MouseEventType.CLICK)
            {
                return;
            }

            // Opening the contents canvas hides whichever canvas was open but leaves mouse capture
            // as it is.
            if (activeCanvas != null)
            {
                activeCanvas.gameObject.SetActive(false);
            }

            activeCanvas = this.cuprinsCanvas;
            this.cuprinsCanvas.Activate();
        }

        #endregion

        #region Settings Changes

        /// <summary>
        /// Applies the new resolution at once, then asks for confirmation with a 15-second timeout;
        /// resolutionAnswer keeps or reverts it. closeMe fires ElementClosed, and the delayed
        /// handler then finds the message box active and backs off.
        /// </summary>
        private void resolutionChangeRequested(string newRes)
        {
            settingsCanvas.closeMe();
            Resolution target = StringUtils.stringToResolution(newRes);
            oldResolution= settings.getActualCurrentResolution();
            Screen.SetResolution(target.width, target.height, settings.isFullScreen);
            EDUCam.Instance.updateAspect(target.width, target.height);
            activeCanvas = messageBox;
            messageBox.Activate(MessageBox.MessageBoxType.YES_NO_TIMEOUT, "Dorești să păstrezi această rezoluție?\r\nÎn %T% secunde vei reveni la rezoluția anterioară.", 15);
            messageBox.MessageBoxButtonPressed += resolutionAnswer;
        }

        private void resolutionAnswer(MessageBox.MessageBoxButton pressed)
        {
            activeCanvas = null;
            // YES stores the resolution actually in effect, and any other button reverts to
            // oldResolution.
            if (pressed == MessageBox.MessageBoxButton.YES)
            {
                settings.resolution = settings.getActualCurrentResolution();
            }
            else
            {
                Screen.SetResolution(oldResolution.width, oldResolution.height, settings.isFullScreen);
                EDUCam.Instance.updateAspect(oldResolution.width, oldResolution.height);
            }
        }
        #endregion

        private void uiElementClosed(InterfaceCanvasElement element)
        {
            // Deferred to a coroutine so the closing canvas finishes before the menu resets.
            StartCoroutine(doUIElementClosed());
        }

        IEnumerator doUIElementClosed()
        {
            // Two frame ends pass first, giving any canvas opened in response time to become
            // active.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            // Another dialog opened meanwhile (the resolution question) keeps the menu waiting.
            if (activeCanvas != null && activeCanvas.gameObject.activeSelf) yield break;
            MouseEventProccessor.Instance.captureEvents = true;
            activeCanvas = null;

            // All indicators are cleared before the saved chapter's one is lit, since the saved
            // chapter may have changed while the canvas was open.
            foreach(GameObject g in currentChapterIndicators)
            {
                g.SetActive(false);
            }

            currentChapterIndicators[ActionListSave.getInstance().currentChapterIndex].SetActive(true);
            ActionList.currentChapterIndex = ActionListSave.getInstance().currentChapterIndex;
            ActionList.currentChapter.currentIndex = ActionListSave.getInstance().currentActionIndex;

            // A video check that is still running is reported again after each close while offline
            // storage is on.
            if (VideoDownloader.VideoState == VideoDownloader.State.CHECKING)
            {
                if (settings.OfflineVideoStorage)
                {
                    activeCanvas = messageBox;
                    messageBox.Activate(MessageBox.MessageBoxType.OK, LanguageProvider.currentLanguage.getText("VIDEO_CEHCK_NOT_RUN"));
                    yield break;
                }
            }
        }
        

        private void settingsButtonClick(GameObject target, MouseEventType type)
        {
            if (type != MouseEventType.CLICK)
            {
                return;
            }

            // Same as the contents button: the open canvas is hidden and the settings canvas
            // becomes active.
            if (activeCanvas != null)
            {
                activeCanvas.gameObject.SetActive(false);
            }

            activeCanvas = this.settingsCanvas;
            this.settingsCanvas.Activate();
        }


    }
}
