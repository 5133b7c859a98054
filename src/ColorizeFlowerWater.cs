/*
 * Runs a three-step puzzle in which a flower in a glass of water gets coloured. Each step is a
 * click on an item (bottle, then flower, then perfume) followed by a click on the glass, which
 * starts that item's tweened animation. The shared step counter and the can*Click flags make sure
 * only the next expected item, and then the glass, respond. Each chain of tweens and coroutines
 * ends in a *Done method that unlocks the next item and points the helping hand at it. After the
 * perfume, PerfumeDone spins the clock hands while the flower animates, and the end of a particle
 * effect calls EndGame and die(1).
 */
using UnityEngine;
using System.Collections;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using DG.Tweening;

public class ColorizeFlowerWater: MainGameScript
{

    //SFX
    public AudioClip goodFX;
    public AudioClip pourWaterFX;
    public AudioClip fallInWaterFX;
    public AudioClip clockFX;
    public AudioClip clickFX;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip pourWaterFXClip;
    private SoundClip fallInWaterFXClip;
    private SoundClip clockFXClip;
    private SoundClip clickFXClip;

    public ParticleSystemCleaner goodEffectPrefab;
    public HelpingHandController helpingHand;

    //BOTTLE
    public ObjectSequence bottle;

    //GLASS
    public GameObject glass;
    public Animator glassAnimator;
    public Transform glassPosition;

    //PERFUME
    public GameObject perfume;
    public GameObject perfumeParticlePrefab;
    public Transform perfumeParticlePosition;

    //FLOWER
    public GameObject flower;
    public SpriteRenderer flowerTulpineRenderer;
    public SpriteRenderer flowerTopRenderer;
    public GameObject flowerInGlass;
    public Animator flowerInGlassAnimator;
    public Animator tulpinaInGlassAnimator;

    public Transform clockHour;
    public Transform clockMinute;

    /// <summary>
    /// Master gate that every click handler checks together with the item's own flag; putQ turns it
    /// on.
    /// </summary>
    public bool canClick;
    /// <summary>
    /// Opened by each item click and closed by the glass click, so the glass reacts once per
    /// selected item.
    /// </summary>
    public bool canGlassClick;
    public bool canBottleClick;
    public bool canPerfumeClick;
    public bool canFlowerClick;

    private TimeCalculator timeCalc;

    /// <summary>
    /// Passed to TimeCalculator as its second argument; every tween duration in this class comes
    /// from timeCalc.calcTime.
    /// </summary>
    public float timeCalcSpeed = 0.1f;
    /// <summary>
    /// Z angle the perfume tilts to before pouring; PerfumeFlyDone rotates it back to zero
    /// afterwards.
    /// </summary>
    public float perfumeRotateZAngle = -75f;
    /// <summary>
    /// Y position the perfume drops fall to before each is destroyed with a splash sound.
    /// </summary>
    public float waterSurfaceYPos = 1.1f;
    public float waterBottomPosition = 6f;
    /// <summary>
    /// With the default 0.166, twelve minute-hand loops take 1.992 s, about the 2 s of
    /// hourRotateSpeed, so the minute hand turns twelve times per hour-hand turn.
    /// </summary>
    public float minuteRotateSpeed = 0.166f;
    public float hourRotateSpeed = 2f;

    private bool isTutorialOn = true;

    /// <summary>
    /// Counts item clicks: 1 after the bottle, 2 after the flower, 3 after the perfume;
    /// GlassClicked branches on it.
    /// </summary>
    private int step;

    /// <summary>
    /// Captured in Start so the bottle and the perfume can tween back to where they began.
    /// </summary>
    private Vector3 bottleInitialPos;
    private Vector3 perfumeInitialPos;

    void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, SoundType.SFX);
        pourWaterFXClip = sManager.addSound(pourWaterFX, SoundType.SFX);
        fallInWaterFXClip = sManager.addSound(fallInWaterFX, SoundType.SFX);
        clockFXClip = sManager.addSound(clockFX, SoundType.SFX);
        clickFXClip = sManager.addSound(clickFX, SoundType.SFX);

        //BINDS SCRIPT
        glass.GetOrAddComponent<MouseEventSystem>().MouseEvent += GlassClicked;
        perfume.GetOrAddComponent<MouseEventSystem>().MouseEvent += PerfumeClicked;
        flower.GetOrAddComponent<MouseEventSystem>().MouseEvent += FlowerClicked;
        bottle.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += BottleClicked;

        timeCalc = new TimeCalculator(1, timeCalcSpeed);

        bottleInitialPos = bottle.transform.position;
        perfumeInitialPos = perfume.transform.position;

        // putQ makes the bottle the first clickable item.
        putQ();
    }

    private void BottleClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_BUTTON_PRESSED && canClick == true && canBottleClick == true)
        {
            // Cleared first so repeated presses are ignored; the glass is unlocked and step
            // becomes 1.
            canBottleClick = false;
            sManager.Play(clickFXClip);

            canGlassClick = true;
            step++;
            SpriteRenderer bottleCurrentChild = target.CurrentChild.GetComponent<SpriteRenderer>();
            // Half alpha marks the bottle as selected; GlassClicked restores alpha 1 when step is
            // 1.
            bottleCurrentChild.color = new Color(bottleCurrentChild.color.r, bottleCurrentChild.color.g, bottleCurrentChild.color.b, 0.5f);

            if (isTutorialOn == true)
            {
                helpingHand.StopClickAnimation();
                helpingHand.StartClickAnimation(glassPosition.position);
            }
           
        }
    }

    private IEnumerator BottleFlyDone(float waitTime)
    {

        // waitTime is the upward tween's duration plus 0.01 s, so pouring starts after the bottle
        // has reached its height.
        yield return new WaitForSeconds(waitTime);
        sManager.Play(pourWaterFXClip);
        glassAnimator.Play("toarna_apa_pahar", 0);
                             
        // Fixed wait after the glass animation starts; after it, bottle child 1 is shown and the
        // bottle returns.
        yield return new WaitForSeconds(1.571f);
        bottle.setCurrentChildIndex(1);

        float dTime = timeCalc.calcTime(bottle.transform.position, bottleInitialPos);
        // BottleDone runs when the bottle is back at its starting Y, which unlocks the flower.
        bottle.transform.DOMoveY(bottleInitialPos.y, dTime).SetEase(Ease.Linear).OnComplete(BottleDone);
    }

    private void BottleDone(){
        canFlowerClick = true;
        if (isTutorialOn == true)
        {
            // GlassClicked hid the hand, so it is shown again before pointing at the flower.
            helpingHand.gameObject.SetActive(true);
            helpingHand.StartClickAnimation(flower.transform.position);
        }
    }

    private void FlowerClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_BUTTON_PRESSED && canClick == true && canFlowerClick == true)
        { 
            canFlowerClick = false;
            sManager.Play(clickFXClip);

            canGlassClick = true;
            step++;
            // Both flower sprites drop to half alpha to mark the selection; step 2 of GlassClicked
            // restores them.
            flowerTulpineRenderer.color = new Color(flowerTulpineRenderer.color.r, flowerTulpineRenderer.color.g, flowerTulpineRenderer.color.b, 0.5f);
            flowerTopRenderer.color = new Color(flowerTopRenderer.color.r, flowerTopRenderer.color.g, flowerTopRenderer.color.b, 0.5f);
            if (isTutorialOn == true)
            {
                helpingHand.StopClickAnimation();
                helpingHand.StartClickAnimation(glassPosition.position);
            }
        }
    }

    private IEnumerator FlowerFlyUpDone(float waitTime)
    {

        yield return new WaitForSeconds(waitTime);
        // The target keeps the height reached in GlassClicked but takes the in-glass flower's X,
        // so this leg moves the flower sideways only.
        Vector3 flowerAboveGlassPos = new Vector3(flowerInGlass.transform.position.x, flower.transform.position.y, 0);
        float dTime = timeCalc.calcTime(flower.transform.position, flowerAboveGlassPos);
        flower.transform.DOMoveX(flowerAboveGlassPos.x, dTime).SetEase(Ease.Linear);
        // Waits the tween's length plus 0.01 s so the downward move starts from the finished X.
        yield return new WaitForSeconds(dTime + 0.01f);
        dTime = timeCalc.calcTime(flower.transform.position, flowerInGlass.transform.position);
        flower.transform.DOMoveY(flowerInGlass.transform.position.y, dTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(dTime + 0.01f);
        // The moving flower is hidden and the in-glass copy is shown in its place; FlowerDone then
        // unlocks the perfume.
        flower.SetActive(false);
        flowerInGlass.SetActive(true);
        FlowerDone();
    }

    private void FlowerDone()
    {
        canPerfumeClick = true;
        if (isTutorialOn == true)
        {
            helpingHand.gameObject.SetActive(true);
            helpingHand.StartClickAnimation(perfume.transform.position);
        }
    }

    private void PerfumeClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_BUTTON_PRESSED && canClick == true && canPerfumeClick == true)
        {
            canPerfumeClick = false;
            sManager.Play(clickFXClip);
            canGlassClick = true;
            // step becomes 3, which GlassClicked treats as the perfume pour.
            step++;
            SpriteRenderer perfumeSpriteRenderer = perfume.GetComponent<SpriteRenderer>();
            perfumeSpriteRenderer.color = new Color(perfumeSpriteRenderer.color.r, perfumeSpriteRenderer.color.g, perfumeSpriteRenderer.color.b, 0.5f);
            if (isTutorialOn == true)
            {
                helpingHand.StopClickAnimation();
                helpingHand.StartClickAnimation(glassPosition.position);
            }
        }
    }

    private IEnumerator PerfumeFlyDone(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The perfume tilts over 0.5 s, and the 0.501 s wait lets the rotation finish before drops
        // spawn.
        perfume.transform.DORotate(new Vector3(0, 0, perfumeRotateZAngle), 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.501f);

        // Spawns four drops 0.2 s apart. Each falls to waterSurfaceYPos over twice the calculated
        // time and splashes when it arrives.
        for (int i = 0; i < 4; i++)
        {
            GameObject perfumeParticle = Instantiate(perfumeParticlePrefab, perfumeParticlePosition.position, Quaternion.identity);
            float dTime = timeCalc.calcTime(perfumeParticle.transform.position, new Vector3(perfumeParticle.transform.position.x, waterSurfaceYPos, 0));  
            // The lambda captures this iteration's perfumeParticle, so each tween destroys its own
            // drop.
            perfumeParticle.transform.DOMoveY(waterSurfaceYPos, dTime * 2).SetEase(Ease.Linear).OnComplete(() => DestroyParticle(perfumeParticle));
            yield return new WaitForSeconds(0.2f);
        }
        // The glass colour animation starts right after the last drop spawns, without waiting for
        // the drops to land.
        glassAnimator.Play("se_coloreaza_pahar", 0);
        perfume.transform.DORotate(Vector3.zero, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.501f);
        float dTime2 = timeCalc.calcTime(perfume.transform.position, perfumeInitialPos); 
        // PerfumeDone fires once the perfume is back at its starting position.
        perfume.transform.DOMove(perfumeInitialPos, dTime2).SetEase(Ease.Linear).OnComplete(PerfumeDone);
    }

    private void DestroyParticle(GameObject sParticle)
    {
        // Called once per drop, so one pour plays four splashes.
        sManager.Play(fallInWaterFXClip);
        Destroy(sParticle);
    }

    private void PerfumeDone()
    {

        // The returned AudibleSound is kept so the ticking can be stopped when the second
        // hour-hand turn ends.
        AudibleSound clockSound = sManager.Play(clockFXClip);
        tulpinaInGlassAnimator.Play("coloreaza_tulpina", 0); 

        // First pass: twelve relative full turns of the minute hand during one hour-hand turn.
        // When that hour turn completes, the stem and flower colour animations start.
        clockMinute.DORotate(new Vector3(0, 0, -360f), minuteRotateSpeed, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).SetLoops(12, LoopType.Restart);

        clockHour.DORotate(new Vector3(0, 0, -360f), hourRotateSpeed, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).OnComplete(() =>
                {
                    tulpinaInGlassAnimator.Play("mov_tulpina", 0); 
                    flowerInGlassAnimator.Play("coloreaza_floare", 0);    
                });

        // The second pass is delayed by hourRotateSpeed so it starts as the first ends; with the
        // default 2 s the clock runs for about 4 s in all.
        clockMinute.DORotate(new Vector3(0, 0, -360f), minuteRotateSpeed, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).SetLoops(12, LoopType.Restart).SetDelay(hourRotateSpeed);


        clockHour.DORotate(new Vector3(0, 0, -360f), hourRotateSpeed, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).SetDelay(hourRotateSpeed).OnComplete(() => {
                    // Stops the ticking, idles the flower and plays the success effect, whose
                    // ParticleSystemDone event leads to EndGame.
                    clockSound.Stop();
                    flowerInGlassAnimator.Play("mov_idle_floare", 0);
                    sManager.Play(goodFXClip);
                    Instantiate(goodEffectPrefab, flowerInGlassAnimator.transform.position, Quaternion.identity).ParticleSystemDone += EndGame;
                });     

    }

    void EndGame(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        canClick = true;
        // die(1) follows the END GAME GOOD log; FlowerGame passes 0 on its losing path.
        die(1);
    }

    private void GlassClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_BUTTON_PRESSED && canClick == true && canGlassClick == true)
        {
            // Closed at once so the glass reacts once per item click; the item's own flag was
            // already cleared.
            canGlassClick = false;
            sManager.Play(clickFXClip);

            // step tells which item was selected last; only the values 1, 2 and 3 start an
            // animation.
            if (step == 1)
            {
                SpriteRenderer bottleCurrentChild = bottle.CurrentChild.GetComponent<SpriteRenderer>();
                bottleCurrentChild.color = new Color(bottleCurrentChild.color.r, bottleCurrentChild.color.g, bottleCurrentChild.color.b, 1);
                if (isTutorialOn == true)
                {
                    helpingHand.StopClickAnimation();
                    helpingHand.gameObject.SetActive(false);
                }

                // The bottle rises straight up to Y 8.15, and BottleFlyDone waits that duration
                // plus 0.01 s before pouring.
                Vector3 newBottlePos = new Vector3(bottle.transform.position.x, 8.15f, 0);
                float dTime = timeCalc.calcTime(bottle.transform.position, newBottlePos);
                bottle.transform.DOMoveY(newBottlePos.y, dTime).SetEase(Ease.Linear);
                StartCoroutine(BottleFlyDone(dTime + 0.01f));

            }
            else if (step == 2)
            {
                flowerTulpineRenderer.color = new Color(flowerTulpineRenderer.color.r, flowerTulpineRenderer.color.g, flowerTulpineRenderer.color.b, 1);
                flowerTopRenderer.color = new Color(flowerTopRenderer.color.r, flowerTopRenderer.color.g, flowerTopRenderer.color.b, 1);

                if (isTutorialOn == true)
                {
                    helpingHand.StopClickAnimation();
                    helpingHand.gameObject.SetActive(false);
                }
                // This leg lifts the flower straight up to Y 2.4 while rotating it to the in-glass
                // flower's angle; FlowerFlyUpDone then does the sideways and downward legs.
                Vector3 flowerAboveGlassPos = new Vector3(flower.transform.position.x, 2.4f, 0);
                float dTime = timeCalc.calcTime(flower.transform.position, flowerAboveGlassPos);
                flower.transform.DORotate(flowerInGlass.transform.rotation.eulerAngles, dTime).SetEase(Ease.Linear);
                flower.transform.DOMoveY(flowerAboveGlassPos.y, dTime).SetEase(Ease.Linear);
                StartCoroutine(FlowerFlyUpDone(dTime + 0.01f));
            }
            else if (step == 3)
            {
                SpriteRenderer perfumeSpriteRenderer = perfume.GetComponent<SpriteRenderer>();
                perfumeSpriteRenderer.color = new Color(perfumeSpriteRenderer.color.r, perfumeSpriteRenderer.color.g, perfumeSpriteRenderer.color.b, 1);
                if (isTutorialOn == true)
                {
                    helpingHand.StopClickAnimation();
                    helpingHand.gameObject.SetActive(false);
                }
                // The perfume flies to one unit left of the glass at Y 2.9, and then
                // PerfumeFlyDone tilts it and pours.
                Vector3 perfumeFinalPos = new Vector3(glass.transform.position.x - 1, 2.9f, 0);
                float dTime = timeCalc.calcTime(perfume.transform.position, perfumeFinalPos);
                perfume.transform.DOMove(perfumeFinalPos, dTime).SetEase(Ease.Linear);
                StartCoroutine(PerfumeFlyDone(dTime + 0.01f));
            }
        }
    }

    /// <summary>
    /// Starts the round: step returns to 0, the hand points at the bottle, and only the bottle is
    /// clickable.
    /// </summary>
    void putQ()
    {
        step = 0;
        if (isTutorialOn == true)
        {
            helpingHand.StartClickAnimation(bottle.transform.position);
        }
        canClick = true;
        canBottleClick = true;

    }
}
