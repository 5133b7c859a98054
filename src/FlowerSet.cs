/*
 * Shows one bouquet built from three ObjectSequence parts. Each index property reads its part's
 * current child; setting it selects that child and activates the part, so a hidden part reappears
 * once it gets a value. The set*Index methods wrap the setters so they can be passed as
 * method-group delegates, as FlowerGame's setters array does.
 */
using UnityEngine;
using SelbeRio.Visual;

public class FlowerSet : MonoBehaviour
{

    public ObjectSequence flowers;
    public ObjectSequence bow;
    public ObjectSequence paper;

    public int flowerIndex{
        get{
            return flowers.CurrentChildIndex;
        }

        set{
            flowers.setCurrentChildIndex(value);
            flowers.gameObject.SetActive(true);
        }
    }

    public int bowIndex
    {
        get
        {
            return bow.CurrentChildIndex;
        }

        set
        {
            bow.setCurrentChildIndex(value);
            bow.gameObject.SetActive(true);
        }
    }

    public int paperIndex
    {
        get
        {
            return paper.CurrentChildIndex;
        }

        set
        {
            paper.setCurrentChildIndex(value);
            paper.gameObject.SetActive(true);
        }
    }

    public void setFlowerIndex(int value){
        flowerIndex = value;
    }

    public void setBowIndex(int value)
    {
        bowIndex = value;
    }

    public void setPaperIndex(int value)
    {
        paperIndex = value;
    }
}
