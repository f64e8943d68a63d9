/*
 * Holds runtime progress on one QuestInfo: its state, objective counter and UI flags. A comparer
 * for the state type is included for hashed collections.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Quest {
	public class QuestInstanceStateComparer : IEqualityComparer<QuestInstanceState> {
		
		public bool Equals( QuestInstanceState x, QuestInstanceState y ) {
			return x == y;
		}
		
		public int GetHashCode( QuestInstanceState obj ) {
			return obj.GetHashCode();
		}
	}
	
	
	public class QuestInstance {
		public QuestInstanceState state;
		public QuestInfo questInfo;
		public int objectiveCount;
		public bool newlyActive;
		public bool hasSeenStory;
		public QuestInstanceUIStatus uiStatus;
		
		public QuestInstance( QuestInfo info ) {
			questInfo = info;
			newlyActive = false;
			hasSeenStory = false;
			uiStatus = QuestInstanceUIStatus.None;
			Reset();
		}

		/// <summary>
		/// Returns state to Invalid and zeroes the counter; newlyActive, hasSeenStory and uiStatus
		/// keep their values.
		/// </summary>
		public void Reset() {
			state = QuestInstanceState.Invalid;
			objectiveCount = 0;
		}

		public bool IsCompleted() {
			return state == QuestInstanceState.Completed || state == QuestInstanceState.Rewarded;
		}
	}
}
