/*
 * Part menu for the "Top" part type that can also forget its current variation.
 */
using UnityEngine;

public class UiAVMenuTops : UiAVPartMenu
{
    public UiAVMenuTops()
    {
    }

    public override string GetPartType()
    {
        return "Top";
    }

    public void ClearCurrentVariation()
    {
        mCurrentVariation = null;
    }
}
