/*
 * Moves a pointer hand to a position and then blinks a row of circles there to prompt a click.
 * StartClickAnimation runs DoClickAnimation as a coroutine and stores it, so StopClickAnimation
 * can end it and hide the circles.
 */
using UnityEngine;
using System.Collections;
using SelbeRio.Visual;
using DG.Tweening;

public class HelpingHandController : MonoBehaviour {

    public GameObject[] circles;
    public float circleAnimSpeed = 0.2f;
    public bool doCircleAnimation = true;
    public float timeCalcSpeed = 0.15f;
    public Coroutine animCoroutine;

    private Transform thisTransform;
    private TimeCalculator timeCalc;

    public float dTime;

    void Awake(){
        thisTransform = transform;
        timeCalc = new TimeCalculator(1, timeCalcSpeed);
    }

    public void UpdateTimeCalcSpeed(float newTimeCalcSpeed)
    {
        timeCalc = new TimeCalculator(1, newTimeCalcSpeed); 
    }

    public void StartClickAnimation(Vector3 clickPosition)
    {
        animCoroutine = StartCoroutine(DoClickAnimation(clickPosition));
    }

    public void StopClickAnimation()
    {
        // Only a stored coroutine is stopped; without one, the circles are left as they are.
        if (animCoroutine != null)
        {
            StopCoroutine(animCoroutine); 
            animCoroutine = null;
            HideCircles();
        }
    }

    private IEnumerator DoClickAnimation(Vector3 clickPosition)
    {
        // Kills any running tween on the hand, so a new target replaces the previous move.
        thisTransform.DOKill();
        dTime = timeCalc.calcTime(thisTransform.position, 
                                     clickPosition);
        thisTransform.DOMove(clickPosition, dTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(dTime);
        // Each cycle shows the circles one by one, circleAnimSpeed apart, then hides them all and
        // waits once more; with 3 circles and 0.2 s, one cycle takes 0.8 s.
        while (doCircleAnimation == true)
        {
            for (int i = 0; i < circles.Length; i++)
            {
                circles[i].SetActive(true);
                yield return new WaitForSeconds(circleAnimSpeed);
            }
            HideCircles();
            yield return new WaitForSeconds(circleAnimSpeed);
        }
    }

   private void HideCircles()
    {
        for (int j = 0; j < circles.Length; j++)
        {
            circles[j].SetActive(false);
        }
    }
}
