/*
 * Game over panel offering a return to the menu or a revive. Initialize must run first, because it
 * stores the game manager and hides the panel. In the full game the restart button gets the revive
 * sprite and Restart revives directly. Otherwise Restart shows a rewarded ad when one is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverDialog : MonoBehaviour {

    public Sprite fullReviveSprite = null;

    private TGGameManager gameManager;

    public void Initialize (TGGameManager gameManager) 
    {
        if (MenuController.IsFullGame()) 
        {
            RectTransform rt = GetComponent<RectTransform>();
            Transform gameOverFrame = rt.FindChild("GameOverFrame");
            GameObject buttonRestart = gameOverFrame.FindChild("ButtonRestart").gameObject;
            buttonRestart.GetComponent<Image>().sprite = fullReviveSprite;
        }
        
        this.gameManager = gameManager;
        this.gameObject.SetActive(false);
    }

    public void Start()
    {
        // The subscription lasts from Start until OnDestroy, so a finished rewarded ad restores
        // the airplane and hides the panel.
        TGMediation.onRewardedFinish += onRewardedFinish;
    }

    void OnDestroy()
    {
        TGMediation.onRewardedFinish -= onRewardedFinish;
    }

    public void onRewardedFinish()
    {
        Debug.Log("FINISHED REWARD");
        gameManager.EasyRestoreAirplane();
        this.gameObject.SetActive(false);
    }

    public void ShowDialog()
    {
        this.gameObject.SetActive(true);
    }

    public void ReturnToMenu()
    {
        gameManager.FinishMission(false);
    }

    public void Restart()
    {
        if (MenuController.IsFullGame()) 
        {
            onRewardedFinish();
        }
        else if (TGMediation.isReadyRewarded()) 
        {
            TGMediation.ShowRewarded();
        } 
        else 
        {
            // With no ad ready, the player is revived anyway.
            onRewardedFinish();
        }
    }
}
