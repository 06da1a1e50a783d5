/*
 * Lays out one indicator item per round in rows or columns and shows each round's state by
 * swapping that item's texture. Initialize shows the interface and builds the items through
 * LoadIndicators, so SetNumRounds has to be called first; mNumRounds starts at zero, and with zero
 * no items are built. Each item is named "RoundStatusIndicator" plus a zero-based round index.
 * Every getter and setter finds its item by that name, so the state exists only as the texture the
 * item holds. GetRoundStatus reads the state back by comparing texture references.
 */
using System;


using UnityEngine;

[Serializable]
public class UiRoundIndicator : UiInterface
{
    /// <summary>
    /// HORIZONTAL places items left to right and wraps to a new row below; VERTICAL places them top
    /// to bottom and wraps to a new column to the right.
    /// </summary>
    public enum Orientation
    {
        HORIZONTAL,
        VERTICAL
    }
    
    public Orientation _Orientation = Orientation.HORIZONTAL;
    public Texture2D _RoundMeterEmpty;
    public Texture2D _RoundMeterProgress;
    public Texture2D _RoundMeterFinished;
    public Texture2D _RoundMeterFailed;
    
    private bool mInitialized;
    private int mNumRounds;
    
    // For adjusting position
    public Vector2 _FirstRoundPosition;
    public int _Padding;
    /// <summary>
    /// Used as a divisor in LoadIndicators, so it must be nonzero whenever there is at least one
    /// round.
    /// </summary>
    public int _MaxRoundsInRow;
    public int _PaddingBetweenRows;
    
    public override void Start()
    {
        base.Start();
    }
    
    public override void Update()
    {
        base.Update();
    }
    
    public override void Initialize()
    {
        Show(true);
        LoadIndicators();
    }
    
    void LoadIndicators()
    {
        // Removes the existing items first, so a repeated Initialize rebuilds the layout instead
        // of adding a second set.
        ClearItems();
        
        //Set the width and height of the indicator icon. We use the empty icon for the reference because all the icons have the same width and height.
        int height = _RoundMeterEmpty.height;
        int width = _RoundMeterEmpty.width;
        
        //Set the x and y postiions based on the initial position of the first icon.
        int x = (int)_FirstRoundPosition.x;
        int y = (int)_FirstRoundPosition.y;
        
        //Just calculate the size of the icon plus padding and apply to the item.
        for(int i = 1; i <= mNumRounds; i++)
        {
            UiItem indicator = AddItem(_RoundMeterEmpty, x, y);
            indicator.SetName("RoundStatusIndicator"+(i-1));
            indicator.SetTexture(_RoundMeterEmpty);
            indicator.SetPosition(x,y);
            indicator.SetVisibility(true);
            if(_Orientation == Orientation.HORIZONTAL)
            {
                x += width+_Padding;
            }
            else
            {
                y += height + _Padding;
            }
            
            //Go to next row. The padding between rows is applied here and also resets the x and y based on the initial position.
            if(i % _MaxRoundsInRow == 0)
            {
                x = (int)_FirstRoundPosition.x;
                y = (int)_FirstRoundPosition.y;
                if(_Orientation == Orientation.HORIZONTAL)
                {
                    // i / _MaxRoundsInRow is the number of completed rows, so each wrap offsets
                    // from the first position rather than from the last item.
                    int row = i/_MaxRoundsInRow;
                    y += (row*(height+_PaddingBetweenRows));
                }
                else
                {
                    int row = i/_MaxRoundsInRow;
                    x += (row*(width+_PaddingBetweenRows));
                }
            }
        }
        
        mInitialized = true;
    }
    
    /// <summary>
    /// RoundID is zero-based. INVALID means that no item has that index or that its texture matches
    /// none of the four. If two status textures are the same asset, the earlier check wins, in the
    /// order EMPTY, PROGRESS, FAILED, FINISHED.
    /// </summary>
    public RoundStatus GetRoundStatus(int RoundID)
    {
        UiItem item = FindItem("RoundStatusIndicator"+RoundID);
        if(item == null) return RoundStatus.INVALID;
        
        if(item.GetTexture() == _RoundMeterEmpty) return RoundStatus.EMPTY;
        if(item.GetTexture() == _RoundMeterProgress) return RoundStatus.PROGRESS;
        if(item.GetTexture() == _RoundMeterFailed) return RoundStatus.FAILED;
        if(item.GetTexture() == _RoundMeterFinished) return RoundStatus.FINISHED;
        
        return RoundStatus.INVALID;
    }
    
    /// <summary>
    /// A status without a case, such as INVALID, leaves the texture unchanged because the switch
    /// has no default branch. A missing index is ignored.
    /// </summary>
    public void SetRoundMeterStatus(int iRoundIndex, RoundStatus roundstatus)
    {
        int itemindex = iRoundIndex;
        
        UiItem item = FindItem("RoundStatusIndicator"+itemindex);
        if(item == null) return;
        
        switch(roundstatus)
        {
        case RoundStatus.EMPTY:
            item.SetTexture(_RoundMeterEmpty);
            break;
        case RoundStatus.PROGRESS:
            item.SetTexture(_RoundMeterProgress);
            break;
        case RoundStatus.FAILED:
            item.SetTexture(_RoundMeterFailed);
            break;
        case RoundStatus.FINISHED:
            item.SetTexture(_RoundMeterFinished);
            break;
        }
    }
    
    /// <summary>
    /// Only stores the count; the layout changes the next time LoadIndicators runs through
    /// Initialize.
    /// </summary>
    public void SetNumRounds(int numRounds)
    {
        mNumRounds = numRounds;
    }
    
    /// <summary>
    /// Shortcut for SetRoundMeterStatus with EMPTY; an index with no item is ignored, as in the
    /// three setters below.
    /// </summary>
    public void SetEmpty(int roundNum)
    {
        int itemindex = roundNum;
        
        UiItem item = FindItem("RoundStatusIndicator"+itemindex);
        if(item == null) return;
        item.SetTexture(_RoundMeterEmpty);
    }
    
    public void SetInProgress(int roundNum)
    {
        int itemindex = roundNum;
        UiItem item = FindItem("RoundStatusIndicator"+itemindex);
        if(item == null) return;
        item.SetTexture(_RoundMeterProgress);
    }
    
    public void SetComplete(int roundNum)
    {
        int itemindex = roundNum;
        UiItem item = FindItem("RoundStatusIndicator"+itemindex);
        if(item == null) return;
        
        item.SetTexture(_RoundMeterFinished);
    }
    public void SetFailed(int roundNum)
    {
        int itemindex = roundNum;
        
        UiItem item = FindItem("RoundStatusIndicator"+itemindex);
        if(item == null) return;
        
        item.SetTexture(_RoundMeterFailed);
    }
    
    /// <summary>
    /// Sets every item in mItems back to the empty texture without rebuilding the layout.
    /// </summary>
    public void ResetRounds()
    {
        foreach(UiItem indicator in mItems)
        {
            indicator.SetTexture(_RoundMeterEmpty);
        }
    }
}
