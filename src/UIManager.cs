/*
 * HUD controller that listens on EventManager while enabled. It writes the level and fail counts
 * into text, fires a level-up animation and shows the game-over panel. ReloadScene and
 * LoadMainMenu are public scene-change entry points.
 */
using WeldaVik.Utility;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class UIManager : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_LevelText;
    [SerializeField]
    private TextMeshProUGUI m_FailsText;
    [SerializeField]
    private Animator m_LevelUpAnimator;
    [SerializeField]
    private GameObject m_GameOverPanel;
    [SerializeField]
    private Button m_TryAgainButton;

    /// <summary>
    /// Listeners are added on every enable and removed on disable, so a HUD destroyed with its
    /// scene is no longer called.
    /// </summary>
    private void OnEnable()
    {
        // The type argument must match the one the trigger uses, or this handler is never called.
        EventManager.StartListening<int>(EventID.LevelChanged, this.SetLevelText);
        // Triggers for FailsChanged must pass two ints; any other shape is silently ignored.
        EventManager.StartListening<int, int>(EventID.FailsChanged, this.SetFailsText);
        EventManager.StartListening(EventID.LevelUp, this.LevelUpPopup);
        EventManager.StartListening(EventID.GameOver, this.ShowGameOverPanel);
    }

    private void OnDisable()
    {
        EventManager.StopListening<int>(EventID.LevelChanged, this.SetLevelText);
        EventManager.StopListening<int, int>(EventID.FailsChanged, this.SetFailsText);
        EventManager.StopListening(EventID.LevelUp, this.LevelUpPopup);
        EventManager.StopListening(EventID.GameOver, this.ShowGameOverPanel);
    }

    private void SetLevelText(int lvl)
    {
        this.m_LevelText.text = lvl.ToString();
    }

    private void SetFailsText(int fails, int maxFails)
    {
        // For fails 2 and maxFails 5 the text reads "2 / 5".
        this.m_FailsText.text = fails.ToString() +  " / " + maxFails.ToString();
    }

    private void LevelUpPopup()
    {
        // "Popup" must match a trigger parameter on the animator.
        this.m_LevelUpAnimator.SetTrigger("Popup");
    }

    public void ReloadScene()
    {
        // Reloading by build index restarts the current level from scratch.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadMainMenu()
    {
        // The scene is loaded by name, so it must be in the build settings.
        SceneManager.LoadScene("Main Menu Temporary");
    }

    private void ShowGameOverPanel()
    {
        this.m_GameOverPanel.SetActive(true);
        // Selecting the button gives keyboard or gamepad navigation a starting point.
        this.m_TryAgainButton.Select();
    }
}
