/*
 * Implemented by anything that must react once a language has been chosen.
 */
using UnityEngine;

public interface IChooseLanguageInterface {
    void onChoosedLanguage();
}
