/*
 * Tints the start sprite with overColor while the pointer is over this object's collider, and sets
 * it back to white when the pointer leaves.
 */
using UnityEngine;

public class ColorizeStartButton : MonoBehaviour {

    public SpriteRenderer startRenderer;
    public Color overColor;

    private void OnMouseEnter()
    {
        startRenderer.color = overColor;
    }

    private void OnMouseExit()
    {
        startRenderer.color = Color.white;
    }
}
