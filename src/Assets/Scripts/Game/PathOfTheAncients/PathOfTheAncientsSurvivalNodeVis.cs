/*
 * Survival node visual with no members beyond its base node visual.
 */
namespace Assets.Scripts.Game.PathOfTheAncients
{
    public class PathOfTheAncientsSurvivalNodeVis : PathOfTheAncientsNodeVis
    {
    }
}
