// Stands in for the EnhancedScroller asset's scroller (EnhancedUI.EnhancedScroller): a small working
// list that asks its delegate (src/EnhancedUI/EnhancedScroller/EnhancedScrollerDelegates.cs) for the
// number of cells and one cell view per item, and keeps those views as its children, laid out top
// to bottom by the sizes the delegate gives. It does not recycle views; each reload builds new ones.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScroller : MonoBehaviour
    {
        private readonly List<EnhancedScrollerCellView> activeCellViews = new List<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate { get; set; }

        public float LinearVelocity { get; set; }

        public void ReloadData()
        {
            ClearAll();
            float offset = 0;
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                EnhancedScrollerCellView cellView = Delegate.GetCellView(this, i, i);
                cellView.dataIndex = i;
                cellView.cellIndex = i;
                cellView.active = true;
                cellView.transform.SetParent(transform, false);
                cellView.transform.localPosition = new Vector3(0, -offset, 0);
                cellView.gameObject.SetActive(true);
                offset += Delegate.GetCellViewSize(this, i);
                activeCellViews.Add(cellView);
            }
        }

        public void ClearAll()
        {
            foreach (EnhancedScrollerCellView cellView in activeCellViews)
                if (cellView != null)
                    Destroy(cellView.gameObject);
            activeCellViews.Clear();
        }

        public void RefreshActiveCellViews()
        {
            foreach (EnhancedScrollerCellView cellView in activeCellViews)
                if (cellView != null)
                    cellView.RefreshCellView();
        }

        /// <summary>A new copy of the prefab, parented under the scroller.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            GameObject go = Instantiate(cellPrefab.gameObject, transform);
            return go.GetComponent<EnhancedScrollerCellView>();
        }
    }
}
