/*
 * While the phase is SelfDestruct and time remains, each time Time.time passes
 * SelfDestructTimerPlus the deadline moves a second on and the timer drops by one. Reaching zero
 * sends the command once, because the timer check then fails. The label is redrawn only when
 * InitTimer is set from outside or a tick set NeedUpdate.
 */
using SqlAdapter;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-space view's self-destruct countdown: a second off the timer each second, and the
/// command to the server at 0.
/// </summary>
internal class SelfDestructUIViewLogic : ViewUI
{
    public static float SelfDestructTimerPlus;

    public static float SelfDestructTimer;

    public static bool InitTimer;

    [SerializeField] private Text _timerText;

    private void Update()
    {
        if (MainController.GameState == GameStateEnum.SelfDestruct && SelfDestructTimer > 0
                                                                   && Time.time > SelfDestructTimerPlus)
        {
            // Example: with the timer at 3, the next three deadlines tick it to 2, 1 and 0, and
            // the third tick sends SelfDestruct.
            SelfDestructTimerPlus += 1f;
            SelfDestructTimer -= 1f;
            NeedUpdate = true;
            if (SelfDestructTimer <= 0)
            {
                MainController.AppServerClient.send(CommandEnum.SelfDestruct, null);
            }
        }

        if (InitTimer || NeedUpdate)
        {
            InitTimer = false;
            NeedUpdate = false;
            _timerText.gameObject.SetActive(true);
            _timerText.text = "Самоуничтожение через: " + SelfDestructTimer;
        }
    }
}
