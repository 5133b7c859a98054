using UnityEngine;

// Holds whether a raisin can be selected (grabbed).
public class RaisinController : MonoBehaviour
{
    // Indicates if the raisin can currently be interacted with.
    public bool canBeClicked = true;
}
