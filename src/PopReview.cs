/*
 * Confirming marks the review done, saves, and opens the game's store page.
 */
using UnityEngine;

public class PopReview : BasePopMain {

    public override void SelectLeft() {
        base.SelectLeft();

        DataManager.mbReviewed = true;
        DataManager.Instance.Save();
        Application.OpenURL("market://details?id=com.example.cardgame");
    }
}
