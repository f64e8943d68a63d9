/*
 * Keeps Path of the Ancients progress: setPlayerData copies path ID, phase ID, phase type, node
 * list and rank from a player-data message, and each getter returns one field. Before that call
 * the IDs are null, the list is empty and rank is 1.
 */
using System.Collections.Generic;
using Messages.pathoftheancients;

public class PathOfTheAncientsData
{
	private string _currentPathID = null;
	private string _currentPhaseID = null;
	private RxPathOfTheAncients_PhaseType _currentPhaseType;
	private RxPathOfTheAncients_PlayerData _playerData = null;
	private List<RxPathOfTheAncients_NodeData> _nodeData = new List<RxPathOfTheAncients_NodeData>();
	private int _currentRank = 1;

	public void setPlayerData(RxPathOfTheAncients_PlayerData playerData)
	{
		// With a null playerData the next line throws, after _playerData is set to null.
		_playerData = playerData;
		_currentPathID = _playerData.currentPathID;
		_currentPhaseID = _playerData.currentPhaseID;
		_currentPhaseType = _playerData.currentPhaseType;
		_nodeData = playerData.nodeData;
		_currentRank = playerData.currentRank;
	}
		
	public string GetCurrentPathID()
	{
		return _currentPathID;
	}
	
	public string GetCurrentPhaseID()
	{
		return _currentPhaseID;
	}
	
	public RxPathOfTheAncients_PhaseType GetCurrentPhaseType()
	{
		return _currentPhaseType;
	}
	
	public List<RxPathOfTheAncients_NodeData> GetNodeData()
	{
		return _nodeData;
	}
	
	public int GetCurrentRank()
	{
		return _currentRank;
	}
}
