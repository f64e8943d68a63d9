using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Assets.Scripts.Game.Shared
{
	/// <summary>
	/// Keeps at most one selected member; selecting the selected member again clears the selection.
	/// </summary>
	public class RadioGroup : MonoBehaviour
	{
		public UnityEvent OnSelectionChanged;
		public List<RadioGroupMember> membersToAdd = new List<RadioGroupMember>();
		[HideInInspector]
		public List<IRadioGroupMember> members = new List<IRadioGroupMember>();
		[HideInInspector]
		public IRadioGroupMember selectedMember; //May be null, if no members selected.
		
		private void Awake()
		{
			// Members assigned in the inspector join without the duplicate check that addMember
			// applies.
			foreach(RadioGroupMember membr in membersToAdd)
			{
				members.Add(membr);
			}
            refresh();
		}

		public void addMember(IRadioGroupMember rgm, bool doRefresh = true)
		{
            // A duplicate is only logged, but the refresh below still runs.
            if (members.Contains(rgm))
            {
                RxLog.Warning("Tried to add IRadioGroupMember " + rgm + " but it was already in the member list", RxLog.ReportingMethod.LocalOnly);
            }
            else
            {
                members.Add(rgm);
            }
            if (doRefresh)
            {
                refresh();
            }
        }

		public void refresh()
		{
            connectMembers();
        }

		
		private void connectMembers()
		{
            foreach (IRadioGroupMember membr in members)
            {
                membr.setParent(this);
            }
        }

		//Takes a member as an argument, sets "selectedMember" to that member, and sets all other members to the opposite value.
		//If member passed in is already selected, sets it to not selected, and sets selectedMember to null.
		//If member passed in is NULL, sets all members to not selected, and sets selectedMember to null;
		public void selectMember(IRadioGroupMember member)
		{
			if(selectedMember == member)
			{
				selectedMember = null;
			}
			else
			{
				selectedMember = member;
			}
			foreach(IRadioGroupMember membr in members)
			{
				// Every member is told its state, so when the selection is cleared they are all
				// set to not selected.
				membr.setSelected(membr == selectedMember);
			}
			// OnSelectionChanged must be assigned, or this throws; it fires even when the
			// selection is cleared.
			OnSelectionChanged.Invoke();
		}
	}

	public class RadioGroupMember : MonoBehaviour, IRadioGroupMember
	{
        private RadioGroup parentRadioGroup;

		public virtual void setSelected(bool selected)
		{

		}

		public void setParent(RadioGroup parent)
		{
            parentRadioGroup = parent;
        }

		public void clicked()
		{
            // A member that never joined a group has no parent, so clicking it throws.
            parentRadioGroup.selectMember(this);
        }
	}
}
