/*
 * Credit panel that starts hidden, slides down and half-fades its backdrop in on Show while
 * recording the view, then slides up and deactivates on Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UICreditMenu : MonoBehaviour
{
    public RectTransform rectTransform;
    public Image image_bg;

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        image_bg.enabled = true;
        image_bg.DOFade(0.5f, 0.3f);
        rectTransform.DOAnchorPosY(-540.0f, 0.3f);
        AnalyticsController.ReportEvent("Credit Menu");
        // Set before the achievement update so that check sees the credits as viewed.
        GameData.didViewCredit = true;
        AchievementController.instance.UpdateAchievementStatus();
    }

    public void Hide()
    {
        // Deactivation waits for the fade to finish so the outgoing animation stays visible.
        image_bg.DOFade(0.0f, 0.3f).OnComplete(() => {
            image_bg.enabled = false;
            gameObject.SetActive(false);
        });
        rectTransform.DOAnchorPosY(540.0f, 0.3f);
    }

    public void OnCloseButtonClicked()
    {
        AudioController.instance.PlayMenuSFX(SFXType_Menu.Button);
        Hide();
    }
}
