/*
 * Lists replays in a scrolling dialog in one of two modes, chosen with SetMode before the screen
 * begins. AllSavedReplays shows every saved replay except those whose ID is the ticket of a raid
 * segment that has not yet ended. GuildWarDefense shows saved guild-war PvP replays plus recent
 * defense events, sorted oldest first by timestamp. The list feeds the scroll view through the
 * data-source methods, and a replay-deleted message removes the matching row and rebuilds the
 * cells.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using TMPro;

namespace Assets.Scripts.Game.Replay
{
    public class ReplayListDialogController : ScreenDialogController, IScrollViewContentControllerDataSource
    {
        [RequiredForScreen] 
        public TextMeshProUGUI titleText;
        
        [RequiredForScreen] 
        public ScrollViewContentController scrollView;
        
        public enum ReplayListDialogControllerMode
        {
            AllSavedReplays,
            GuildWarDefense,
        }

        /// <summary>
        /// One row, made from either a saved replay entry or a defense event; every row built in
        /// this class has exactly one of the two set, along with the time used for sorting.
        /// </summary>
        public class ReplayListData
        {
            public ReplayListData(ReplayManagerEntry entry, Messages.guildwar.RxGuildWar_DefenseEvent defenseEvent, DateTime timestamp)
            {
                Entry = entry;
                DefenseEvent = defenseEvent;
                Timestamp = timestamp;
            }

            public ReplayManagerEntry Entry { get; private set; }
            public Messages.guildwar.RxGuildWar_DefenseEvent DefenseEvent { get; private set; }
            public DateTime Timestamp { get; private set; }
        }
        
        private ReplayListDialogControllerMode _mode;
        /// <summary>
        /// Rows shown by the scroll view; index i here is cell i.
        /// </summary>
        private List<ReplayListData> _entriesToList = new List<ReplayListData>();

        public void SetMode(ReplayListDialogControllerMode mode)
        {
            _mode = mode;
        }
        
        public override void BeginScreen()
        {
            if (_mode == ReplayListDialogControllerMode.AllSavedReplays)
            {
                titleText.text = GameDataManager.getLocalizedString("replay_title_saved_replays");
            
                // Collects the tickets of raid segments whose end date is still ahead; replays
                // with those IDs are left out of the list.
                HashSet<string> ravaticketGukeys = new HashSet<string>();
                foreach (BaseRiftRegion rift in ClientAccountData.LocalPlayer.worldMap)
                {
                    if (rift.raidTask != null)
                    {
                        foreach (Messages.raid.RxWorldMap_RaidTaskSegment segment in rift.raidTask.GetSegments())
                        {
                            // The comparison is strict, so a segment whose end date equals the
                            // current time counts as ended.
                            if (segment.ticket != null &&
                                ClientTime.CurrentTime() < segment.endDate)
                            {
                                ravaticketGukeys.Add(segment.ticket.ToString());
                            }
                        }
                    }
                }

                foreach (ReplayManagerEntry entry in ReplayManager.instance.sortedEntries)
                {
                    if (!ravaticketGukeys.Contains(entry.uniqueID))
                    {
                        _entriesToList.Add(new ReplayListData(entry, null, entry.savedDate));
                    }
                }
            }
            else if (_mode == ReplayListDialogControllerMode.GuildWarDefense)
            {
                titleText.text = GameDataManager.getLocalizedString("replay_title_war_replays");
                
                foreach (ReplayManagerEntry entry in ReplayManager.instance.sortedEntries)
                {
                    if (entry.missionType == MissionType.GuildWarPvP)
                    {
                        _entriesToList.Add(new ReplayListData(entry, null, entry.savedDate));
                    }
                }

                if (ClientAccountData.LocalPlayer.guildWarManager != null)
                {
                    foreach (Messages.guildwar.RxGuildWar_DefenseEvent defenseEvent in ClientAccountData.LocalPlayer.guildWarManager._mostRecentDefenseEvents)
                    {
                        // Only rows built from defense events are compared, so this drops repeat
                        // events with the same attacker replay ID; rows from saved replays never
                        // match.
                        if (_entriesToList.Find(ent => ent.DefenseEvent != null && ent.DefenseEvent.attackerReplayID.Equals(defenseEvent.attackerReplayID)) == null)
                        {
                            _entriesToList.Add(new ReplayListData(null, defenseEvent, defenseEvent.timestamp));
                        }
                    }
                }
                
                // Ascending, so the oldest row comes first; the AllSavedReplays mode keeps the
                // order of sortedEntries instead.
                _entriesToList.Sort(((x, y) => x.Timestamp.CompareTo(y.Timestamp)));
            }

            // The cells are rebuilt after the list is filled; their count comes from
            // NumberOfCellsInTable.
            scrollView.RecreateAllCells();

            EventManager.addListener<ReplayDeletedMessage>(OnReplayDeletedMessage);
        }

        public override void EndScreen()
        {
            EventManager.removeListener<ReplayDeletedMessage>(OnReplayDeletedMessage);
        }
        
        private void OnReplayDeletedMessage(ReplayDeletedMessage msg)
        {
            ReplayListData entryToRemove = null;
            foreach (ReplayListData entry in _entriesToList)
            {
                // Matched by reference, and only the first match is removed.
                if (entry.Entry != null && entry.Entry == msg.entry)
                {
                    entryToRemove = entry;
                    break;
                }
            }

            if (entryToRemove != null)
            {
                _entriesToList.Remove(entryToRemove);
                scrollView.RecreateAllCells();
            }
        }

        

        /// <summary>
        /// Selecting a cell does nothing in this dialog.
        /// </summary>
        public void CellSelected(ScrollViewContentCell cell, int index)
        {
        }

        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            // Cells of any other type are left unconfigured.
            if (cell is ScrollViewContentCellReplay replayCell)
            {
                ReplayListData entry = _entriesToList[index];

                // A saved entry takes precedence; the defense event is used only when there is no
                // entry.
                if (entry.Entry.NonNull())
                {
                    replayCell.ConfigureForReplayManagerEntry(entry.Entry);
                }
                else if (entry.DefenseEvent.NonNull())
                {
                    replayCell.ConfigureForDefenseEvent(entry.DefenseEvent);
                }
            }
        }

        public int NumberOfCellsInTable()
        {
            return _entriesToList.Count;
        }
    }
}
