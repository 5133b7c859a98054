/*
 * Runs a bouquet-matching game in which smallFlower gets random flower, paper and bow indices, and
 * the player rebuilds it on bigFlower by picking one option per stage in that order. Start wires
 * every option to doElementClick and the check button to doCheckClick. displayOptions shows the
 * current stage's options, one of which carries the target value. A check after three picks
 * compares all three indices: a match advances level through putQ, and a miss costs a life and
 * either ends the game or rebuilds.
 */
using UnityEngine;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Interface;
using SelbeRio.Visual;
using SelbeRio.Events;

public class FlowerGame : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public ObjectSequence[] flowers;
    public ObjectSequence[] bows;
    public ObjectSequence[] papers;

    public FlowerSet bigFlower;
    public FlowerSet smallFlower;

    public SpriteRenderer checkBtn;

    public ObjectSequence character;

    public ParticleSystemCleaner goodEffectPrefab;

    private bool canClick;

    /// <summary>
    /// Index into elements, setters and elementRandoms (0 flowers, 1 paper, 2 bow); the value 3
    /// means all parts are picked.
    /// </summary>
    private int currentStage;

    private ObjectSequence[][] elements;

    private Randomizer flowerRandom;
    private Randomizer bowRandom;
    private Randomizer paperRandom;
	
	private Randomizer goodElementRandom;

    private PropSetter[] setters;

    private Randomizer[] elementRandoms;
    /// <summary>
    /// Counts solved bouquets; it also picks the character frame and sets the end condition in
    /// putQ.
    /// </summary>
    private int level;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    

    /// <summary>
    /// Matches FlowerSet's set*Index methods, so each stage's pick can be applied through the
    /// setters array.
    /// </summary>
    private delegate void PropSetter(int value);

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, SoundType.SFX);
        badFXClip = sManager.addSound(badFX, SoundType.SFX);
        clickFXClip = sManager.addSound(clickFX, SoundType.SFX);

        foreach (ObjectSequence ele in flowers)
        {
            ele.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doElementClick;
        }

        foreach (ObjectSequence ele in bows)
        {
            ele.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doElementClick;
        }

        foreach (ObjectSequence ele in papers)
        {
            ele.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doElementClick;
        }

        checkBtn.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doCheckClick;

        // These three arrays must keep the same order (flowers, papers, bows) because all of them
        // are indexed by currentStage.
        elements = new ObjectSequence[][] { flowers, papers, bows };
        setters = new PropSetter[] { bigFlower.setFlowerIndex, bigFlower.setPaperIndex, bigFlower.setBowIndex };

        flowerRandom = new Randomizer(flowers[0].children);
        bowRandom = new Randomizer(bows[0].children);
        paperRandom = new Randomizer(papers[0].children);
        elementRandoms = new Randomizer[] { flowerRandom, paperRandom, bowRandom };       
        putQ();
    }

    private void doCheckClick(GameObject target, MouseEventType type)
    {

        if (type == MouseEventType.LEFT_BUTTON_PRESSED)
        {
            // Only displayOptions sets alpha 1, after all three picks, so alpha works as the
            // enabled flag; dimming it at once ignores further presses.
            if (checkBtn.color.a == 1)
            {
                checkBtn.color = new Color(1, 1, 1, 0.5f);
                canClick = false;
                if ((bigFlower.flowerIndex == smallFlower.flowerIndex) && (bigFlower.paperIndex == smallFlower.paperIndex) && (bigFlower.bowIndex == smallFlower.bowIndex))
                {
                    Debug.Log("Good flower");

                    sManager.Play(goodFXClip);
                    Instantiate(goodEffectPrefab, bigFlower.transform.position, Quaternion.identity).ParticleSystemDone += goodEffectDone;
                }
                else
                {
                    Debug.Log("Bad flower");
                    sManager.Play(badFXClip);
					
					// decreaseLifes returns the lives left. At 0 the game ends with die(0);
					// otherwise the same target is rebuilt from stage 0 after 1.5 s.
					if(lifeHUD.decreaseLifes() == 0){
						Debug.Log("END GAME BAD");
						canClick = false;
						die(0);
					}else{
                    	// Invoke finds ResetGame by its name string, so the call must change if
                    	// the method is renamed.
                    	Invoke("ResetGame", 1.5f);
					}
                }
            }
        }
    }

    /// <summary>
    /// Unlike putQ, it keeps the target indices, the level and the character frame, so the player
    /// retries the same bouquet.
    /// </summary>
    private void ResetGame()
    {
        currentStage = 0;
        resetBigFlower();
        displayOptions();
        canClick = true;
    }

    private void goodEffectDone(ParticleSystemEvent target)
    {
        level++;
        putQ();
    }

    private void doElementClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_BUTTON_PRESSED)
        {
            if (canClick == true)
            {
                sManager.Play(clickFXClip);
                // The clicked option's current child index becomes bigFlower's value for this
                // stage; at stage 1, for example, it goes to setPaperIndex.
                setters[currentStage](target.CurrentChildIndex);
                currentStage++;
                displayOptions();
            }
        }
    }

    private void putQ()
    {
        // With three character children, levels 0, 1 and 2 are played, and the third success ends
        // the game.
        if (level >= character.children.Length)
        {
            Debug.Log("end game good!");
            die(1);
            return;
        }
        character.setCurrentChildIndex(level);
        checkBtn.color = new Color(1, 1, 1, 0.5f);
        resetBigFlower();

        smallFlower.flowerIndex = flowerRandom.getRandom();
        smallFlower.bowIndex = bowRandom.getRandom();
        smallFlower.paperIndex = paperRandom.getRandom();
        currentStage = 0;
        displayOptions();
        canClick = true;


    }

    private void resetBigFlower()
    {
        // Rebuilt for each attempt; displayOptions draws from it to choose which option slot shows
        // the target value.
        goodElementRandom = new Randomizer(flowers);
        bigFlower.flowers.gameObject.SetActive(false);
        bigFlower.bow.gameObject.SetActive(false);
        bigFlower.paper.gameObject.SetActive(false);
    }

    private void displayOptions()
    {
        foreach (ObjectSequence[] os in elements)
        {
            foreach (ObjectSequence os2 in os)
            {
                os2.gameObject.SetActive(false);
            }
        }

        // Past the last stage no options stay visible, and the check button becomes fully opaque,
        // which enables doCheckClick.
        if (currentStage >= elements.Length)
        {
            checkBtn.color = Color.white;

            Debug.Log("Reached end of flower!");
            return;

        }
        ObjectSequence[] oss = elements[currentStage];

        Randomizer oldRand = elementRandoms[currentStage];
        // A fresh Randomizer over the same range as the stage's target randomizer, given that
        // randomizer's last block, fills the other slots.
        Randomizer random = new Randomizer(oldRand.Min, oldRand.Max);

        random.randomRule.addBlock(oldRand.randomRule.getLastBlock());
		
		ObjectSequence goodFlower = oss[goodElementRandom.getRandom()];
		
        foreach (ObjectSequence os in oss)
        {
            os.gameObject.SetActive(true);
			if(os == goodFlower){
				os.setCurrentChildIndex(oldRand.randomRule.getLastBlock());
			}else{
            	os.setCurrentChildIndex(random.getRandom());
			}
        }
    }

}
