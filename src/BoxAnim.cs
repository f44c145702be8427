/*
 * Shows the open or the closed sprite on a renderer when a box reports its state.
 */
using UnityEngine;

public class BoxAnim : MonoBehaviour, IBoxAnim
{
    public SpriteRenderer srenderer;
    public Sprite open;
    public Sprite close;
    public void ChangeState(bool isOpened)
    {
        srenderer.sprite = isOpened ? open : close;
    }

}
