/*
 * Holds the client-side state of one node on a region map, filled from either a server node
 * message or a JSON object. It reads its static data (title, type, element, prefab, drop type,
 * power score) from GameDataManager tables keyed by nodeKey and nodeLevel. Subclasses add task
 * state by overriding UpdateNode, FromNetMessage, the node-task methods and the occupied-item
 * queries. Callers run a battle by calling BeginNodeTask and then CompleteNodeTask.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages.node;
using Messages.raid;

public abstract class BaseRiftNode
{
    /// <summary>
    /// Backing field for RegionMapLocation; the constructors and update methods write it directly,
    /// so server data never passes through the setter's check.
    /// </summary>
    private int _regionMapLocation;
    public MissionXML missionXML = null;

    #region properties
    public string nodeKey { get; protected set; }
    public int nodeLevel { get; protected set; }
    //The location on the world map of the region
    public int RegionMapLocation
    {
        get
        {
            return _regionMapLocation;
        }
        set
        {
            // The setter only takes a value while the field holds -1; any other current value is
            // kept and an error is logged.
            if (_regionMapLocation != -1)
            {
                Debug.LogError("Can not move already placed node");
            }
            else
            {
                _regionMapLocation = value;
            }
        }
    }
    public RxGukey nodeID { get; protected set; }
    public RxGukey ownerRegionID { get; protected set; }
    public string missionFileName { get; protected set; }
    public string missionXMLString { get; protected set; }
    #endregion
    #region constructor
    public BaseRiftNode(RxWorldMap_BaseServerNode node)
    {
        // FromNetMessage is virtual, so this call runs a subclass override before that subclass's
        // own constructor body runs.
        FromNetMessage(node);
    }

    /// <summary>
    /// Reads the same five keys UpdateNode reads; missionFileName and the mission XML are left for
    /// subclasses to set.
    /// </summary>
    public BaseRiftNode(Engine.Network.JsonObject jo)
    {
        nodeKey = jo.GetString("nodeKey");
        nodeLevel = jo.GetInt("nodeLevel");
        nodeID = new RxGukey(jo.GetString("nodeID"));
        ownerRegionID = new RxGukey(jo.GetString("ownerRegionID"));
		_regionMapLocation = jo.GetInt("regionMapLocation");
    }
    #endregion
    #region public methods
    public virtual void UpdateNode(Engine.Network.JsonObject jo)
    {
        nodeKey = jo.GetString("nodeKey");
        nodeLevel = jo.GetInt("nodeLevel");
        nodeID = new RxGukey(jo.GetString("nodeID"));
        ownerRegionID = new RxGukey(jo.GetString("ownerRegionID"));
		_regionMapLocation = jo.GetInt("regionMapLocation");
    }

    public virtual void FromNetMessage(RxWorldMap_BaseServerNode baseNode)
    {
        nodeKey = baseNode.nodeKey;
        nodeLevel = baseNode.nodeLevel;
        nodeID = baseNode.nodeID;
        ownerRegionID = baseNode.ownerRegionID;
		_regionMapLocation = baseNode.regionMapLocation;
    }

    public virtual void CleanUp()
    {

    }

    public virtual bool BeginNodeTask(List<RxGukey> participants)
    {
        return false;
    }
    public virtual void CompleteNodeTask(bool success)
    {

    }

    protected CSVDataRow NodeData()
    {
        // Looks up this node's nodeKey; every table-backed getter below goes through here.
        return GameDataManager.nodeTypesData[nodeKey];
    }
    public bool RequiresCompletion()
    {
        return true;
    }
    public CSVDataRow NodeLevelsData()
    {
        return GameDataManager.nodeLevelsData[nodeLevel];
    }
    public virtual string NodeTitle()
    {
        string nodeTitleID = NodeData()["title"].ToString();
        return GameDataManager.getLocalizedString(nodeTitleID);
    }
    public string NodeType()
    {
        return NodeData()["type"].ToString();
    }

    public string NodeSubtitle()
    {
        return NodeType();
    }
    public string Element()
    {
        return NodeData()["nodeElement"].ToString();
    }
    public string PrefabPath()
    {
        return NodeData()["nodePrefab"].ToString();
    }
    
    public virtual int TargetPowerScore()
    {
        // A level row without targetPowerScore gives 0.
        return NodeLevelsData().GetIntWithDefault("targetPowerScore", 0);
    }
    /// <summary>
    /// Returns the type of whatever nodeKey is passed in, not the type of this node.
    /// </summary>
    public string NodeType(string nodeKey)
    {
        return GameDataManager.nodeTypesData[nodeKey]["type"].ToString();
    }

    public string ItemDropsType()
    {
        return NodeData()["itemDropsType"].ToString();
    }

    /// <summary>
    /// Returns the caller's list, or a new empty one when given null, so overrides can append to it
    /// and results can be gathered across several nodes.
    /// </summary>
    public virtual List<RxGukey> GetOccupiedItemIDs(List<RxGukey> ret)
    {
        if (ret == null)
        {
            ret = new List<RxGukey>();
        }
        return ret;
    }

    public virtual void SetNodeLevel(int level)
    {
        // Treasure and story nodes keep their own level, so BaseRiftRegion.SetRegionLevel leaves
        // them unchanged.
        if (NodeType() != "treasure" && NodeType() != "story")
        {
            nodeLevel = level;
        }
    }

	public virtual bool IsRaidable()
	{
		// Every node type except treasure counts toward the region's raidable total.
		return NodeType() != "treasure";
	}
    #endregion
    public void SetMissionXMLString(string missionXMLStr)
    {
        missionXMLString = missionXMLStr;
        // A null or empty string leaves missionXML as it was; otherwise the string is parsed into
        // a MissionXML.
        if(!RxExtensions.IsNullOrEmpty(missionXMLString))
            missionXML = GameDataManager.genericXmlDeserializer.Load<MissionXML>("unknownRiftMissionName", missionXMLStr);
    }

    public abstract bool IsItemOccupied(RxGukey itemId);
    public abstract bool HasOccupiedItems();
}
