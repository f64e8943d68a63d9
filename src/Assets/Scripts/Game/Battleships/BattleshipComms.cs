/*
 * Sends a build-blueprint request for the given ID and passes the success flag and typed response
 * to an optional callback.
 */
using Engine.Network;
using Messages.battleship;


namespace Assets.Scripts.Game.Battleships
{
    public class BattleshipComms
    {
        public delegate void RxBattlehipRequestCallback<T>(bool success, T response);

        public static void RequestBuildBlueprint(string blueprintId, RxBattlehipRequestCallback<RxBattleship_BuildBlueprintResponse> callback = null)
        {
            var req = new RxBattleship_BuildBlueprintRequest();
            req.blueprintId = blueprintId;
            CommsManager.Instance.RequestServerResponse(req,
                new CommsManagerNetMessageResponse<RxBattleship_BuildBlueprintResponse>(
                (success, resp) =>
                {
                    // With no callback, the response is received and dropped.
                    if (callback != null)
                    {
                        callback(success, resp);
                    }
                }));
        }
    }
}
