/*
 * Plays a voice clip named after its GameObject while the pointer is over it. Start hooks the
 * object's mouse events and turns on mouse-move capture. Entering plays the clip from the VOICE
 * layer, and leaving stops it.
 */
using UnityEngine;
using SelbeRio.Sound;
using SelbeRio.Events;
using SelbeRio.Interface.Data;
using UnityEngine.EventSystems;

namespace SelbeRio.Interface
{
    public class NameSayer:MonoBehaviour
    {
        int type;
        AudibleSound playingSound;
        SoundManager sManager;

        void Start()
        {
            this.sManager = SoundManager.getInstance();
            // Applies the saved voice volume to the VOICE layer before any clip plays.
            this.sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;
            this.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += HandleMouseEvent;
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        void HandleMouseEvent(GameObject target, MouseEventType eventType)
        {
            if (eventType == MouseEventType.ENTER)
            {
                this.mouseEnter();
            }

            if (eventType == MouseEventType.EXIT)
            {
                if(playingSound != null)
                {
                    this.mouseExit();
                }
            }
        }

        /// <summary>
        /// A missing clip or a failing Play is swallowed and leaves playingSound untouched, so
        /// objects without a matching sound stay silent.
        /// </summary>
        public void mouseEnter(BaseEventData data=null)
        {
            try
            {
                this.playingSound = this.sManager.Play(this.sManager.getLayerByName("VOICE").getSoundByName(this.gameObject.name));
            }catch
            {
                
            }
        }

        public void mouseExit(BaseEventData data=null)
        {
            // Clearing playingSound after stopping means a later exit without a new enter does
            // nothing.
            if (playingSound != null)
            {
                playingSound.Stop();
                playingSound = null;
            }
        }
    }
}
