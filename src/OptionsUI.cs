/*
 * Drives the options screen. On Awake, when Android mode is reported, it shrinks the background,
 * hides the rank and restore buttons and moves the remaining four buttons into a new layout.
 * UpdatePanel writes On/Off into the music and sound labels from the sound manager's state. While
 * the game manager reports options mode, it also shows either the news panel or the options panel,
 * chosen by a private flag. EnterNewsMode and ExitNewsMode set that flag and then refresh, and the
 * refresh is skipped in orc mode 1 or 2 and in rate mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class OptionsUI : GameClass
{
    public Transform optionsPanel;
    public Transform newsPanel;
    public RectTransform backgroundPanel;
    public Text soundText;
    public Text musicText;
    public RectTransform soundButton;
    public RectTransform musicButton;
    public RectTransform rankButton;
    public RectTransform twitterButton;
    public RectTransform facebookButton;
    public RectTransform restoreButton;

    /// <summary>
    /// Picks which panel shows in options mode; it starts false, so the options panel comes first.
    /// </summary>
    private bool news;

    private void Awake() {
        if (IsInAndroidMode()) {
            backgroundPanel.sizeDelta = new Vector2(550.0f, 670.0f);
            rankButton.gameObject.SetActive(false);
            restoreButton.gameObject.SetActive(false);
            // With two buttons hidden, the other four are placed in a grid mirrored at plus and
            // minus 120 horizontally, in rows at -70 and -305.
            musicButton.anchoredPosition = new Vector2(120.0f, -70.0f);
            soundButton.anchoredPosition = new Vector2(-120.0f, -70.0f);
            twitterButton.anchoredPosition = new Vector2(120.0f, -305.0f);
            facebookButton.anchoredPosition = new Vector2(-120.0f, -305.0f);
        }
    }

    public void EnterNewsMode() {
        news = true;
        UpdatePanel();
    }

    public void ExitNewsMode() {
        news = false;
        UpdatePanel();
    }

    public void UpdatePanel() {
        // The early return leaves labels and panels as they were, though EnterNewsMode and
        // ExitNewsMode have already changed the flag, so the new choice only shows on a later
        // refresh.
        if (GetGameManager().IsInOrcMode() == 1 || GetGameManager().IsInOrcMode() == 2) {
            return;
        }

        if (GetGameManager().IsInRateMode()) {
            return;
        }

        if (GetSoundManager().IsMusicOn()) {
            musicText.text = "On";
        } else {
            musicText.text = "Off";
        }

        if (GetSoundManager().IsSoundOn()) {
            soundText.text = "On";
        } else {
            soundText.text = "Off";
        }

        if (GetGameManager().IsInOptionsMode()) {
            if (news) {
                newsPanel.gameObject.SetActive(true);
                optionsPanel.gameObject.SetActive(false);
            } else {
                optionsPanel.gameObject.SetActive(true);
                newsPanel.gameObject.SetActive(false);
            }                     
        } else {
            optionsPanel.gameObject.SetActive(false);
            newsPanel.gameObject.SetActive(false);
        }
    }
}
