/*
 * Keeps one scene's dialogs, popups and tutorials open or shut, and keeps the overlay's
 * raycastTarget true exactly while any of them is active. Every show and hide goes through
 * SetOpen, which switches one dialog and then rescans all ten dialog fields through Dialogs. Start
 * opens each tutorial whose bit is clear in PlayerPrefsManager.tutorialShown. Hiding a tutorial
 * sets its bit, so it stays shut in later scenes and runs. In the Game Over scene, Start also
 * calls SceneStartManager.GameOverSceneStart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One per scene, on the object named "UIHandler". Opens and closes the scene's dialogs, popups and
/// tutorials; while one is open the "Overlay" image takes the taps, so the game behind ignores them.
/// </summary>
public class UIHandler : MonoBehaviour
{
    public GameObject infoDialog;
    public GameObject removeAdsDialog;
    public GameObject adDialog;
    public GameObject leaderboardsDialog;
    public GameObject shareDialog;
    public GameObject removeAdsPopup;
    public GameObject betaTesterSignupPopup;
    public GameObject gdprDialog;
    public GameObject selectionTutorial;
    public GameObject ingameTutorial;
    public Image overlay;

    /// <summary>
    /// These two flags follow only the info and remove-ads dialogs. Their Show and Hide methods set
    /// them, and OnLevelExit clears them.
    /// </summary>
    public bool infoDialogOpened;
    public bool removeAdsDialogOpened;

    // PlayerPrefsManager.tutorialShown keeps one bit for each tutorial the player has closed.
    const int SELECTION_TUTORIAL = 1;
    /// <summary>
    /// The values are separate bits. For example, tutorialShown = 1 keeps the selection tutorial
    /// shut but opens the in-game one, and 3 keeps both shut.
    /// </summary>
    const int INGAME_TUTORIAL = 2;

    void Start()
    {
        // Scenes without either tutorial skip reading the prefs. SetOpen on a null tutorial only
        // recomputes the overlay.
        if (selectionTutorial != null || ingameTutorial != null)
        {
            int tutorialShown = PlayerPrefsManager.getInstance().tutorialShown;
            SetOpen(selectionTutorial, (tutorialShown & SELECTION_TUTORIAL) == 0);
            SetOpen(ingameTutorial, (tutorialShown & INGAME_TUTORIAL) == 0);
        }

        if (SceneManager.GetActiveScene().name.Equals("Game Over"))
        {
            // A SceneStartManager must be present among the loaded objects, or this call throws a
            // NullReferenceException.
            FindObjectOfType<SceneStartManager>().GameOverSceneStart();
        }
    }

    /// <summary>
    /// Closes whatever is open before the scene is left.
    /// </summary>
    public void OnLevelExit(int sceneIndexLeft)
    {
        // Goes through SetOpen, so the overlay stops taking taps once everything is shut.
        foreach (GameObject dialog in Dialogs())
        {
            SetOpen(dialog, false);
        }
        infoDialogOpened = false;
        removeAdsDialogOpened = false;
    }

    public void ShowInfo()
    {
        SetOpen(infoDialog, true);
        infoDialogOpened = true;
    }

    public void HideInfo()
    {
        SetOpen(infoDialog, false);
        infoDialogOpened = false;
    }

    public void ShowRemoveAdsDialog()
    {
        SetOpen(removeAdsDialog, true);
        removeAdsDialogOpened = true;
    }

    public void HideRemoveAdsDialog()
    {
        SetOpen(removeAdsDialog, false);
        removeAdsDialogOpened = false;
    }

    public void ShowAdDialog() { SetOpen(adDialog, true); }
    public void HideAdDialog() { SetOpen(adDialog, false); }
    public void ShowLeaderboardsDialog() { SetOpen(leaderboardsDialog, true); }
    public void HideLeadeboardsDialog() { SetOpen(leaderboardsDialog, false); }
    public void ShowShareDialog() { SetOpen(shareDialog, true); }
    public void ShowRemoveAdsPopup() { SetOpen(removeAdsPopup, true); }
    public void HideRemoveAdsPopup() { SetOpen(removeAdsPopup, false); }
    public void ShowBetaTesterSignupPopup() { SetOpen(betaTesterSignupPopup, true); }
    public void HideBetaTesterSignupPopup() { SetOpen(betaTesterSignupPopup, false); }
    public void ShowGdprDialog() { SetOpen(gdprDialog, true); }

    public void HideSelectionTutorial()
    {
        SetOpen(selectionTutorial, false);
        PlayerPrefsManager.getInstance().tutorialShown |= SELECTION_TUTORIAL;
    }

    public void HideIngameTutorial()
    {
        SetOpen(ingameTutorial, false);
        PlayerPrefsManager.getInstance().tutorialShown |= INGAME_TUTORIAL;
    }

    GameObject[] Dialogs()
    {
        return new GameObject[] { infoDialog, removeAdsDialog, adDialog, leaderboardsDialog, shareDialog,
            removeAdsPopup, betaTesterSignupPopup, gdprDialog, selectionTutorial, ingameTutorial };
    }

    void SetOpen(GameObject dialog, bool open)
    {
        // A null dialog is skipped, but the overlay is still recomputed.
        if (dialog != null)
        {
            dialog.SetActive(open);
        }

        if (overlay != null)
        {
            bool anyOpen = false;
            foreach (GameObject d in Dialogs())
            {
                // A dialog counts by its own activeSelf, even if its parent is inactive.
                anyOpen = anyOpen || (d != null && d.activeSelf);
            }
            overlay.raycastTarget = anyOpen;
        }
    }
}
