/*
 * Toggles a UI Image's override sprite between two sprites, with usingDefaultSprite tracking which
 * one is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapSprites : MonoBehaviour {

    public Sprite DefaultSprite, SecondSprite;
    Image ImageSwapSprite;
    bool usingDefaultSprite = true;

    private void Start()
    {
        ImageSwapSprite = GetComponent<Image>();
    }

    public void SwapSprite()
    {
        if (ImageSwapSprite != null)
        {
            if (usingDefaultSprite)
            {
                ImageSwapSprite.overrideSprite = SecondSprite;
            }
            else
            {
                ImageSwapSprite.overrideSprite = DefaultSprite;
            }
        }
        // The flag flips even when no Image was found, so later swaps still alternate from the
        // assumed state.
        usingDefaultSprite = !usingDefaultSprite;
    }

    /// <summary>
    /// Shows the second sprite only while the default is showing; otherwise nothing changes.
    /// </summary>
    public void UseSecondSprite()
    {
        if (usingDefaultSprite)
        {
            ImageSwapSprite.overrideSprite = SecondSprite;
            usingDefaultSprite = false;
        }
    }
}
