/*
 * Builds a dialog that lists combat effects in two sections: active effects taken from the current
 * mission, and the remaining displayable effect types shown as inactive. BeginScreen takes the
 * mission from whichever of three scene singletons exists and passes it to setEffects. setEffects
 * collects effects that have an icon and rebuilds the shared type lists, then calls show. show
 * creates one cell per active type and removes those types from unlistedEffects. It then starts a
 * coroutine that creates cells for whatever is left over several frames, so setEffects must run
 * before show reads the lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Messages;
using DG;
using DG.Tweening;
using System.Collections;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Test_Scene;

namespace Assets.Scripts.Game.Combat
{
    /// <summary>
    /// Shows all of the effects in the current mission
    /// </summary>
    public class CombatEffectDialog : ScreenDialogController
    {
        public GameObject templateObj = null;

        public GameObject activeObjectContainer = null;
        public GameObject inactiveObjectContainer = null;

        [SerializeField]
        public GameObject activeEffectsHeader = null;
        [SerializeField]
        public GameObject inactiveEffectsHeader = null;

        /// <summary>
        /// allEffects holds the types this dialog may display; unlistedEffects starts as a copy of
        /// it and loses each type that show lists as active.
        /// </summary>
        private List<CombatEffect.EffectType> allEffects = new List<CombatEffect.EffectType>();
        private List<CombatEffect.EffectType> unlistedEffects = new List<CombatEffect.EffectType>();

        public override void BeginScreen()
        {
            base.BeginScreen();

            MissionInstance _mi = null;

            // The sources are checked in order: mission visualizer, then test scene, then replay.
            // If none exists, _mi stays null and no character is passed, so no active effects are
            // found and every displayable type is listed as inactive.
            if (MissionInstanceVisualizer.currentInstance != null)
            {
                _mi = MissionInstanceVisualizer.currentInstance.getMissionInstance();
            }
            else if (CombatTestScene.instance != null)
            {
                _mi = CombatTestScene.instance.getMissionInstance();
            }
            else if (ReplayVisualizer.instance != null)
            {
                _mi = ReplayVisualizer.instance.getFakedMissionInstance();
            }

            setEffects ( _mi );
        }


        /// <summary>
        /// When mi is non-null, ch is ignored. Dead characters are skipped, and effects whose
        /// texture source is empty are left out. The same effect type can be collected from several
        /// characters here; show keeps only one.
        /// </summary>
        public void setEffects( MissionInstance mi, Character ch = null )
        {
            List<CombatEffect> activeEffects = new List<CombatEffect>();
            if( mi != null ) {
                for( int i = 0; i < mi.allCharacters.Count; i++ ) {
                    if( mi.allCharacters[i].dead ) { continue; }

                    for ( int j = 0; j < mi.allCharacters[i].effects.Count; j++ ) {
                        if( mi.allCharacters[i].effects[j].getTextureSource() != string.Empty ) {
                            activeEffects.Add( mi.allCharacters[i].effects[j] );
                        }
                    }
                }
            } else if ( ch != null ) {
                for ( int j = 0; j < ch.effects.Count; j++ ) {
                    if ( ch.effects[j].getTextureSource() != string.Empty ) {
                        activeEffects.Add( ch.effects[j] );
                    }
                }
            }

            // Rebuilt on every call from the full type list minus eight types, so those eight
            // never appear in either section.
            allEffects = new List<CombatEffect.EffectType>();
            allEffects.AddRange( CombatEffect.allEffects );
            allEffects.Remove( CombatEffect.EffectType.AimDebuffInc );
            allEffects.Remove( CombatEffect.EffectType.AimBuffInc );
            allEffects.Remove( CombatEffect.EffectType.ArmorBuffInc );
            allEffects.Remove( CombatEffect.EffectType.ArmorDebuffInc );
            allEffects.Remove( CombatEffect.EffectType.PowerBuffInc );
            allEffects.Remove( CombatEffect.EffectType.PowerDebuffInc );
            allEffects.Remove( CombatEffect.EffectType.HealDebuff );
            allEffects.Remove( CombatEffect.EffectType.GuardedSynergy );

            unlistedEffects = new List<CombatEffect.EffectType>();
            unlistedEffects.AddRange(allEffects);
            StopCoroutine( loadInactiveEffects() );

            show( activeEffects );
        }

        public void show(List<CombatEffect> activeEffects)
        {
            Dictionary<CombatEffect.EffectType, bool> effectRecord = new Dictionary<CombatEffect.EffectType, bool>();

            // With no active effects, both section headers are hidden, but the inactive cells are
            // still created below.
            if ( activeEffects.Count == 0 ) {
                activeEffectsHeader.NullSafeSetActive(false);
                inactiveEffectsHeader.NullSafeSetActive(false);
            } else {
                for ( int i = 0; i < activeEffects.Count; i++ )
                {
                    // Only the first effect of each type gets a cell. For example, if two
                    // characters carry the same type and only the second one is critical, the cell
                    // shows the first one's non-critical state. Types removed from allEffects are
                    // skipped entirely.
                    if ( allEffects.Contains( activeEffects[i].type ) && !effectRecord.ContainsKey( activeEffects[i].type ) ) {
                        effectRecord.Add( activeEffects[i].type, true );

                        var currentEntryObj = Instantiate( templateObj );

                        currentEntryObj.GetComponent<CombatEffectDialogContentCell>().setActiveEffect( activeEffects[i] );
                        // SetParent keeps world position by default, which can change the local
                        // scale, so the scale is set back to one after parenting.
                        currentEntryObj.transform.SetParent( activeObjectContainer.transform );
                        currentEntryObj.transform.localScale = Vector3.one;

                        unlistedEffects.Remove( activeEffects[i].type );
                    }
                }
            }

            // Started only after the active pass, so the coroutine sees unlistedEffects with the
            // active types already removed.
            StartCoroutine( loadInactiveEffects() );
        }



        IEnumerator loadInactiveEffects()
        {
            var count = 0;

            // count reaches 3 after every third cell and then yields until the frame ends. For
            // example, 8 unlisted types are created as 3, 3 and then 2 across three frames.
            for ( int i = 0; i < unlistedEffects.Count; i++ )
            {
                count++;

                var currentEntryObj = Instantiate( templateObj );

                // Inactive entries are always shown without the critical frame or critical
                // description.
                currentEntryObj.GetComponent<CombatEffectDialogContentCell>().setInactiveEffect( unlistedEffects[i], false );
                currentEntryObj.transform.SetParent( inactiveObjectContainer.transform );
                currentEntryObj.transform.localScale = Vector3.one;

                if ( count > 2 )
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }
}
