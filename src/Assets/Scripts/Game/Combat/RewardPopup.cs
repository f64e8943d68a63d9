/*
 * Declares an empty component with no fields, methods or behavior of its own.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Messages.mission;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Combat
{
    public class RewardPopup : MonoBehaviour
    {
    }
}
