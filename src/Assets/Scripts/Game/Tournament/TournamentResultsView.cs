/*
 * Result overlay of the in-progress screen. It shows success or failure labels for a finished
 * tournament and, on restart, asks the server to return to tournament selection. It then replaces
 * the current screen or shows an error dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Messages.tournament;

namespace Assets.Scripts.Game.Tournament
{
    public class TournamentResultsView : MonoBehaviour
    {
        public TextMeshProUGUI successLabel;
        public TextMeshProUGUI failureLabel;
        public TournamentInProgressScreenController sc;

        public void SetupView(int win, int loss, int maxWin, int maxLoss)
        {
            // Each label is checked on its own, so both, one or neither may show. For example, 3
            // wins of 3 with 0 losses of 2 shows only the success label.
            successLabel.NullSafeSetActive(win == maxWin);
            failureLabel.NullSafeSetActive(loss == maxLoss);
        }

        public void RestartButton()
        {
            // Detaches the in-progress screen from tournament updates before the request is sent.
            sc.RemoveEventListeners();
            CommsManager.Instance.RequestServerResponse<RxTournament_ReturnSelectViewResponse>(
                new RxTournament_ReturnSelectViewRequest(),
                (success, resp) =>
                {
                    // success is the transport result and resp.success the server's answer. A
                    // refused request shows the server's reason, and a failed transport shows the
                    // connection error dialog.
                    if (success)
                    {
                        if (resp.success)
                        {
                            ScreenDirector.Director.ReplaceCurrentScreenWithKey("Tournament");
                        }
                        else
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog("error",resp.failReasonStr);
                        }
                    }
                    else
                    {
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"),true);
                    }
                }, true);
        }
    }
}
