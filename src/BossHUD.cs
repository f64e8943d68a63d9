/*
 * Holds the boss CharacterBillboards, switches them to fixed screen placement on Start, hides
 * them, and reports whether any of them is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossHUD : MonoBehaviour
{
    public List<CharacterBillboard> bossBillboards = new List<CharacterBillboard>();

    public bool HasActiveBillboards
    {
        get
        {
            for (var i = 0; i < bossBillboards.Count; i++)
            {
                if (bossBillboards[i].NullSafeIsActive())
                {
                    return true;
                }
            }

            return false;
        }
    }

    private void Start()
    {
        // setIs3dPos(false) stops tick from calling syncPosition, so these billboards stay where
        // the layout put them instead of following a character.
        for (var i = 0; i < bossBillboards.Count; i ++)
        {
            bossBillboards[i].setIs3dPos(false);
        }

        Reset();
    }

    public void Reset()
    {
        for (var i = 0; i < bossBillboards.Count; ++i)
        {
            bossBillboards[i].gameObject.SetActive(false);
        }
    }
}
