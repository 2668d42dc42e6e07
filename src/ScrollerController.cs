/*
 * Feeds chapter entries to an EnhancedScroller as its delegate. loadChapters stores the list,
 * clears the scroller, registers itself and reloads. The scroller then asks for the cell count, a
 * fixed 60-unit size per cell, and a cell view for each index, taken from the scroller's pool for
 * the prefab and filled with that entry. ScrollerData holds one chapter's fields and picks its
 * avatar by lock state.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class ScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	private List<ScrollerData> _data;
    public EnhancedScroller myScroller;

    public ChapterButton itemsCellViewPrefab;
	private RectTransform cont;
	
	public void loadChapters(List<ScrollerData> chapters)
	{
		_data = chapters;
		myScroller.ClearAll();
		// The delegate is set before ReloadData because the reload queries it for counts and
		// cells.
		myScroller.Delegate = this;
		myScroller.ReloadData();
	}

    public void refresh()
    {
        myScroller.RefreshActiveCellViews();
    }

	#region EnhancedScroller Handlers

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		// _data is assigned only in loadChapters, so that call must come before the scroller asks
		// for cells.
		return _data.Count;
	}
		
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return 60f;
	}
			
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		ChapterButton cellView = scroller.GetCellView(itemsCellViewPrefab) as ChapterButton;
		cellView.SetData(_data[dataIndex]);


		return cellView;
	}
	#endregion
}

[Serializable]
public class ScrollerData
{
	public string itemName;
	public string fileName;
	public bool locked;
    public Global.Enums.GameType gameType;
	public Sprite itemAvatarImage;
	
	public ScrollerData(string itemName, string fileName, bool locked,Global.Enums.GameType gameType)
	{
        this.itemName = itemName;
		this.fileName = fileName;
		this.locked=locked;
        this.gameType = gameType;
		// Locked chapters get the blueShark sprite and unlocked ones the greenShark sprite.
		itemAvatarImage = locked ? Resources.Load<Sprite>("IMS\\menuImg\\blueShark") : Resources.Load<Sprite>("IMS\\menuImg\\greenShark");
	}
}
