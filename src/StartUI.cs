/*
 * Shows comic pages one at a time, revealing the next page on each Next click. After the last
 * page, or on Skip, it loads the City scene with ads flagged to open.
 */
using System;
using UnityEngine;
public class StartUI : TORVOROGuiPanelInterface
{
	public GameObject[] comicsTable;

	private int activeComics;

	public StartUI()
	{
	}

	private void Awake()
	{
		this.activeComics = 0;
		this.hideAll();
	}

	private void hideAll()
	{
		for (int i = 0; i < this.comicsTable.Length; i++)
		{
			this.comicsTable[i].SetActive(false);
		}
	}

	public void showNext()
	{
		// With 3 pages, clicks 1 to 3 activate pages 0 to 2, and earlier pages stay active. The
		// 4th click loads the scene.
		if (this.activeComics >= this.comicsTable.Length)
		{
			this.showGameOrMenu();
			return;
		}
		this.comicsTable[this.activeComics].SetActive(true);
		this.activeComics++;
	}

	public void onClickedSkipStory()
	{
		// Only skipping saves the config before the scene loads.
		GC.get().saveConfig();
		this.showGameOrMenu();
	}

	public void showGameOrMenu()
	{
		GC.get().needToOpenInCity = ToOpenInCityIds.OPEN_ADS;
		GC.get().onLoadScene((int)GlobalDefinitions.GameLevels.City, true);
	}

	public void onClickedNext()
	{
		this.showNext();
	}
}
