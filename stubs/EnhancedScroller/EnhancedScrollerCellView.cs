// Stands in for the EnhancedScroller asset's cell view (EnhancedUI.EnhancedScroller): the base of a
// row the scroller shows (src/ChapterButton.cs derives from it).
using System;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;

        [NonSerialized]
        public int cellIndex;

        [NonSerialized]
        public int dataIndex;

        [NonSerialized]
        public bool active;

        public virtual void RefreshCellView() { }
    }
}
