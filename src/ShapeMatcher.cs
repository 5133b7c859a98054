/*
 * Runs a round-based matching game: each round gives every box a random shape index, then scatters
 * loose shapes that copy the shapes of randomly drawn boxes, one more shape per round. The player
 * selects a box and a shape by releasing the mouse on each, in either order, and checkSelection
 * compares them once both are set. A mismatch costs a life and calls die(0) when lives reach zero.
 * A match slides the box onto the shape, destroys the shape and marks the box used. When a round's
 * shapes are all matched, cleanAndAsk restores the boxes and calls putQ, which calls die(1) after
 * toAsk rounds; canClick blocks input while tweens run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Interface;

public class ShapeMatcher : MainGameScript
{
    /// <summary>
    /// World distance that spawned shapes must keep from each other; generateShape keeps re-rolling
    /// a position until it holds.
    /// </summary>
    public float minimumRangeBetweenShapes = 0.95f;
    /// <summary>
    /// Number of rounds; the round started with asked = k spawns k + 1 shapes, so 4 gives rounds of
    /// 1, 2, 3 and 4 shapes.
    /// </summary>
    public int toAsk = 4;

    public LifeHUD lifeHUD;
    public AudioClip goodFX, badFX, clickFX;

    public ObjectSequence shapePrefab;
    public ParticleSystemCleaner goodEffectPrefab;
    public ObjectSequence[] boxes;
    public Transform upperSpawnLimit, lowerSpawnLimit;

    ObjectSequence selectedBox, selectedShape;
    bool canClick;
    int asked;

    List<ObjectSequence> generatedShapes;
    Randomizer boxShapeRandom;
    /// <summary>
    /// Box positions recorded in putQ so cleanAndAsk can return boxes after they have moved onto
    /// shapes.
    /// </summary>
    Vector3[] originalPositions;

    Randomizer boxRandom;
    /// <summary>
    /// First child of each matched box, hidden once its move ends and reactivated in cleanAndAsk.
    /// </summary>
    List<GameObject> selectedBoxesChild0;
    /// <summary>
    /// Boxes already matched this round; boxClick ignores them, and putQ replaces the list each
    /// round.
    /// </summary>
    List<ObjectSequence> usedBoxes;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, clickFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        originalPositions = new Vector3[boxes.Length];

        // Shape indices come from the first box's children, and a match is decided by equal
        // CurrentChildIndex, so box children and shapePrefab children correspond by position.
        boxShapeRandom = new Randomizer(boxes[0].children, false);

        for (int i = 0; i < boxes.Length; ++i)
        {
            ObjectSequence box = boxes[i];
            box.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += boxClick;
        }

        boxRandom = new Randomizer(boxes, false);

        putQ();
    }

    #region quest generation
    void putQ()
    {
        if (asked < toAsk)
        {
            //Clear
            usedBoxes = new List<ObjectSequence>();
            selectedBoxesChild0 = new List<GameObject>();
            for (int i = 0; i < boxes.Length; ++i)
            {
                ObjectSequence box = boxes[i];
                box.setCurrentChildIndex(boxShapeRandom.getRandom(false));
                originalPositions[i] = box.transform.position;
            }
            boxShapeRandom.randomRule.Reset();
            generatedShapes = new List<ObjectSequence>();
            // Each loose shape copies the current shape of a box drawn from boxRandom.
            for (int i = 0; i <= asked; ++i)//add repetition
                generateShape(boxes[boxRandom.getRandom(false)].CurrentChildIndex);
            boxRandom.randomRule.Reset();
            ++asked;
            canClick = true;
        }
        else
        {
            canClick = false;
            Debug.Log("end game good!");
            die(1);
        }
    }
    
    void generateShape(int shapeIndex)
    {
        ObjectSequence shape = Instantiate(shapePrefab);
        shape.setCurrentChildIndex(shapeIndex);

        bool positionDefined = false;
        Vector3 position = Vector3.zero;

        // Picks x and y between the two limit transforms, leaving z at 0, and retries while any
        // existing shape is closer than minimumRangeBetweenShapes; the new shape is not yet in
        // generatedShapes, so it is never compared with itself.
        while(!positionDefined)
        {
            position.x = Random.Range(upperSpawnLimit.position.x, lowerSpawnLimit.position.x);
            position.y = Random.Range(upperSpawnLimit.position.y, lowerSpawnLimit.position.y);

            positionDefined = true;

            foreach (ObjectSequence alreadyGenerated in generatedShapes)
            {
                if (Vector3.Distance(alreadyGenerated.transform.position, position) < minimumRangeBetweenShapes)
                {
                    positionDefined = false;
                    break;
                }
            }
        }

        shape.transform.position = position;
        // The handler sits on the current child, so shapeClick receives the child sprite and
        // reaches the ObjectSequence through its parent.
        shape.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += shapeClick;
        generatedShapes.Add(shape);
    }

    #endregion

    #region mouse events
    void shapeClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.Up && canClick)
        {
            sManager.Play(clickFXClip);
            var parent = target.transform.parent.GetComponent<ObjectSequence>();
            // Clicking the selected shape again deselects it; black marks the selected shape and
            // white an unselected one.
            if (selectedShape == parent)
            {
                target.GetComponent<SpriteRenderer>().color = Color.white;
                selectedShape = null;
                return;
            }

            if(selectedShape != null)
            {
                selectedShape.CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
                selectedShape = null;
            }

            target.GetComponent<SpriteRenderer>().color = Color.black;
            selectedShape = parent;
            checkSelection();
        }
    }

    void boxClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.Up && canClick && !usedBoxes.Contains(target))
        {
            sManager.Play(clickFXClip);
            // Clicking the selected box again stops its pulse and restores its scale.
            if (target == selectedBox)
            {
                target.transform.DOKill();
                target.transform.localScale = Vector3.one;
                selectedBox = null;
                return;
            }

            if (selectedBox != null)
            {
                selectedBox.transform.DOKill();
                selectedBox.transform.localScale = Vector3.one;
            }

            selectedBox = target;
            // An endless yoyo scale pulse marks the selected box; every path that deselects it
            // calls DOKill and resets the scale to one.
            target.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.5f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
            checkSelection();
        }
    }

    void checkSelection()
    {
        //check selection confirmation
        if (selectedBox == null || selectedShape == null)
            return;

        //check if it's the same shape
        if (selectedBox.CurrentChildIndex != selectedShape.CurrentChildIndex)
        {
            Debug.Log("bad click");
            sManager.Play(badFXClip);
            selectedBox.transform.DOKill();
            selectedBox.transform.localScale = Vector3.one;
            selectedBox = null;
            selectedShape.CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
            selectedShape = null;

            // The game ends only when decreaseLifes returns 0; DOTween.KillAll also stops any
            // running pulse.
            if(lifeHUD.decreaseLifes() == 0)
            {
                Debug.Log("END GAME BAD");
                canClick = false;
                DOTween.KillAll();
                die(0);
            }
        }
        else
        {
            // Input stays off during the one-second move and is turned back on by the move's
            // OnComplete or, on the round's last match, by putQ.
            canClick = false;
            usedBoxes.Add(selectedBox);

            Instantiate(goodEffectPrefab, selectedShape.transform.position, Quaternion.identity);
            selectedBox.transform.DOKill();
            selectedBox.transform.localScale = Vector3.one;
            Tweener move = selectedBox.transform.DOMove(selectedShape.transform.position, 1f);
            // These are captured in locals because selectedBox and selectedShape are cleared
            // before the OnComplete callbacks run.
            GameObject selectedBoxChild0 = selectedBox.transform.GetChild(0).gameObject;
            SpriteRenderer selectedBoxRenderer = selectedBox.CurrentChild.GetComponent<SpriteRenderer>();
            selectedBoxesChild0.Add(selectedBoxChild0);
            generatedShapes.Remove(selectedShape);
            Destroy(selectedShape.gameObject);
            Debug.Log("good click");
            sManager.Play(goodFXClip);

            // No shapes left means the round is finished, so the callback starts cleanAndAsk
            // instead of re-enabling clicks.
            if (generatedShapes.Count == 0)
            {
                move.OnComplete(() =>
                {
                    selectedBoxChild0.SetActive(false);
                    selectedBoxRenderer.sortingOrder = 0;
                    StartCoroutine(cleanAndAsk());
                });
            }
            else
            {
                move.OnComplete(() =>
                {
                    selectedBoxChild0.SetActive(false);
                    selectedBoxRenderer.sortingOrder = 0;
                    canClick = true;
                });
            }

            //clear selected back to null
            selectedBox = null;
            selectedShape = null;
        }
    }

    IEnumerator cleanAndAsk()
    {
        // Waits one second, then puts every box back and sets its current child's sorting order to
        // 2, undoing the 0 set when a match finished.
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < boxes.Length; ++i)
        {
            ObjectSequence box = boxes[i];
            box.transform.position = originalPositions[i];
            SpriteRenderer boxRenderer = box.CurrentChild.GetComponent<SpriteRenderer>();
            if(boxRenderer.sortingOrder != 2)
            {
                boxRenderer.sortingOrder = 2;
            }
        }

        foreach (GameObject selectedBoxChild0 in selectedBoxesChild0)
        {
            selectedBoxChild0.SetActive(true);
        }

        // putQ gives the boxes new shapes and spawns the next round, or ends the game once toAsk
        // rounds are done.
        putQ();
    }

    #endregion
}
