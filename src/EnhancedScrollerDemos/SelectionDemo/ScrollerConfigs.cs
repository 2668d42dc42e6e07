using EnhancedUI.EnhancedScroller;
using EnhancedScrollerDemos.CellEvents;
using UnityEngine.UI;
using PokerBot;
using Global;
using Coaching;


namespace EnhancedScrollerDemos.SelectionDemo
{
    /// <summary>
    /// This delegate is called when the cell selection is changed.
    /// This allows the controller to send data back to the caller.
    /// </summary>
    /// <param name="val">Whether the cell is selected</param>
    public delegate void SelectedChangedDelegate(bool val);

    /// <summary>
    /// This delegate is called when a cell is marked as selected
    /// </summary>
    /// <param name="cellView">Cell view that is marked selected</param>
    public delegate void SelectedDelegate(EnhancedScrollerCellView cellView);
}
