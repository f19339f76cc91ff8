/*
 * Shows which parts of one puzzle animal are unlocked. The animal is fixed to PuzzleMamut in
 * onAwake. Each show activates the part objects by index from the game's unlock state, then counts
 * the active ones for the "found / total" text.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Index card controller.
/// </summary>
public class PuzzleAnimalGUI : RapidPanel
{
	// -----------------------------------------------
	// Public Members controller
	// -----------------------------------------------
	public UILabel lNothingFound;

    public List<GameObject> animalPartsFromObj = new List<GameObject>();

    public IcoValueScript icoNumberOfBones;

	// -----------------------------------------------
	// Init
	// -----------------------------------------------
    private PuzzleAnimalType puzzleWorldPart;

    public override void onAwake(TORVOROData data)
	{
        puzzleWorldPart = PuzzleAnimalType.PuzzleMamut;

        // Starts as "0 / N", with N the number of part objects.
        icoNumberOfBones.initAsText(GameIds.Ico_Puzzle, "0 / " + animalPartsFromObj.Count);
	}

	public override void onShowUpdate()
	{
        refreshAnimal();

        // The count relies on refreshAnimal having just set each part; e.g. 4 of 12 unlocked gives
        // "4 / 12".
        icoNumberOfBones.refreshAsText(animalPartsFromObj.FindAll(part => part.activeSelf).Count + " / " + animalPartsFromObj.Count);
	}

    private void refreshAnimal()
    {
        for (int i = 0; i < animalPartsFromObj.Count; i++)
        {
            GameObject animalPart = animalPartsFromObj[i];
            // A part's list index is used as its puzzle part index.
            if (GC.game().isPuzzleAnimalPartUnlocked(i, puzzleWorldPart))
            {
                animalPart.SetActive(true);
            }
            else
            {
                animalPart.SetActive(false);
            }
        }
    }
}
