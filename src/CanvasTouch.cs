/*
 * Sets Player.Touched when a press lands on this object's collider.
 */
using UnityEngine;

public class CanvasTouch : MonoBehaviour
{
    private void OnMouseDown()
    {
        Player.Touched = true;
    }
}
