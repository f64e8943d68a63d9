/*
 * Keeps a local index of saved replays and moves replay files between disk, the server and the
 * replay player. Replays are written compressed under Application.persistentDataPath as uniqueID
 * plus .replay. The index of ReplayManagerEntry records is stored as JSON in PlayerPrefs and
 * reloaded in Awake. The same entries are held in a list ordered newest first and in a map keyed
 * by unique ID, and adds and deletes update both before Save rewrites the index. Uploads and
 * downloads run as coroutines on this component and report through callbacks, and Save trims the
 * index to its newest 51 entries.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Replay;

namespace Assets.Scripts.Game.Replay
{
public class ReplayManager : MonoBehaviour
{
    public delegate void OnReplayDownloaded(bool success, ReplayData downloadedReplay);
    public delegate void OnReplayDownloadedStreamed(bool success, ReplayDataStreamed downloadedReplay, MemoryStream stream);
    public delegate void OnReplayUploaded(bool success);

    /// <summary>
    /// Newest first: SaveReplayDataToDisk inserts at index 0, and Save drops entries from the end.
    /// </summary>
    private List<ReplayManagerEntry> _sortedEntries;
    private OrderedDictionary<string, ReplayManagerEntry> _entriesByUniqueID = new OrderedDictionary<string, ReplayManagerEntry>();

    private static readonly string REPLAY_EXTENSION = ".replay";

    /// <summary>
    /// Set in Awake; the replay list cells and the share dialog reach the manager through this
    /// static.
    /// </summary>
    public static ReplayManager instance;
    void Awake()
    {
        _sortedEntries = new List<ReplayManagerEntry>();
        ReplayManager.instance = this;
        // Load fills both collections from PlayerPrefs, so the list must be created before it
        // runs.
        Load();
    }

    /// <summary>
    /// An unknown ID logs a warning and reports false through the callback without starting any
    /// request.
    /// </summary>
    public void UploadReplay(string uniqueID, ReplayManager.OnReplayUploaded callback = null)
    {
        if (HasEntryForUniqueID(uniqueID))
        {
            ReplayManagerEntry entry = _entriesByUniqueID[uniqueID];
            UploadReplay(entry, callback);
        }
        else
        {
            RxLog.Warning("Upload replay called for a replay that doesn't exist: " + uniqueID);
            if(callback != null)
            {
                callback(false);
            }
            return;
        }
    }

    public void UploadReplay(ReplayManagerEntry entry, ReplayManager.OnReplayUploaded callback = null)
    {
        StartCoroutine(_UploadReplay(entry, callback));
    }

    public void DownloadReplay(string uniqueID, ReplayManager.OnReplayDownloaded callback = null)
    {
       StartCoroutine(_DownloadReplay(uniqueID, callback));
    }

    public void DownloadReplayStreamed(string uniqueID, ReplayManager.OnReplayDownloadedStreamed callback = null)
    {
       StartCoroutine(_DownloadReplayStreamed(uniqueID, callback));
    }

    private IEnumerator _UploadReplay(ReplayManagerEntry entry, ReplayManager.OnReplayUploaded callback = null)
    {
        String uploadURL = LoginManager.Instance.LastServerConnectionData.ReplayUploadURL;
        // The PUT body is the replay file's bytes exactly as stored on disk, already compressed,
        // and the remote name is the local file name.
        UnityWebRequest downloadRequest = UnityWebRequest.Put(uploadURL + entry.saveFileName, GetCompressedBytesForReplay(entry.saveFileName));
        yield return downloadRequest.Send();
        bool success = !downloadRequest.isNetworkError;
        
        if (!success)
        {
            RxLog.Error("Unable to upload replay: " + downloadRequest.error);
        }
        else
        {
            // Marking the entry shared and saving keeps the flag across restarts, since Save
            // rewrites the PlayerPrefs index.
            entry.shared = true;
            Save();
        }
        
        if (callback != null)
        {
            callback(success);
        }
    }

    private IEnumerator _DownloadReplay(string uniqueID, ReplayManager.OnReplayDownloaded callback)
    {
        String url = LoginManager.Instance.LastServerConnectionData.ReplayDownloadURL;
        // The server path is the download URL plus uniqueID and .replay. This matches the name an
        // upload uses, because an entry's uniqueID is its file name without the extension.
        UnityWebRequest downloadRequest = UnityWebRequest.Get(url + uniqueID + REPLAY_EXTENSION);
        downloadRequest.downloadHandler = new DownloadHandlerBuffer();
        
        yield return downloadRequest.Send();

        bool success = !downloadRequest.isNetworkError;
        
        if (!success)
        {
            RxLog.Error("Unable to download replay: " + downloadRequest.error);

            callback(success, null);
        }
        else
        {
            // A request without a network error can still fail: a status other than 200, an empty
            // body, or JSON that ReplayData.FactoryFromJson cannot build each ends with
            // callback(false, null).
            if (downloadRequest.responseCode == 200)
            {
                byte[] replay = downloadRequest.downloadHandler.data;
                if (replay.Length > 0)
                {
                    var obj = new Engine.Network.JsonObject(Compressor.DecompressBytesToString(replay));

                    try
                    {
                        ReplayData downloadedReplay = ReplayData.FactoryFromJson(obj);
                        callback(success, downloadedReplay);
                    }
                    catch(Exception ex)
                    {
                        // Parse failures are reported remotely with the replay ID and exception
                        // message, and the player sees a generic error dialog before the callback
                        // runs.
                        RxLog.Error("Error factorying replay from JSON", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string,string>(){ {"replay uid", uniqueID }, {"message", ex.Message} });
                        
                        BasicDialogPresenter.PresentDefaultBasicCloseDialog("label_error", GameDataManager.getLocalizedString("coop_dungeon_err_no_resp_from_mp_server"), null,false);

                        callback(false, null);
                    }
                }
                else
                {
                    RxLog.Error("Unable to download replay. No Bytes");
                    callback(false, null);
                }
            }
            else
            {
                RxLog.Error("Failed to download replay. Response Code: " + downloadRequest.responseCode);
                callback(false, null);
            }
        }
    }

    private IEnumerator _DownloadReplayStreamed(string uniqueID, ReplayManager.OnReplayDownloadedStreamed callback)
    {
        // The same MemoryStream instance is passed to the callback in every outcome below.
        MemoryStream replayDataStream = new MemoryStream();
        String url = LoginManager.Instance.LastServerConnectionData.ReplayDownloadURL;
        UnityWebRequest downloadRequest = UnityWebRequest.Get(url + uniqueID + REPLAY_EXTENSION);
        downloadRequest.downloadHandler = new DownloadHandlerBuffer();
        
        yield return downloadRequest.Send();

        bool success = !downloadRequest.isNetworkError;
        
        if (!success)
        {
            RxLog.Error("Unable to download replay: " + downloadRequest.error);

            callback(success, null, replayDataStream);
        }
        else
        {
            if (downloadRequest.responseCode == 200)
            {
                byte[] replay = downloadRequest.downloadHandler.data;
                if (replay.Length > 0)
                {
                    var obj = new Engine.Network.JsonObject(Compressor.DecompressBytesToString(replay));

                    try
                    {
                        // Same flow as _DownloadReplay, except that the JSON is built into a
                        // ReplayDataStreamed.
                        ReplayDataStreamed downloadedReplay = ReplayDataStreamed.FactoryFromJsonStreamed(obj);
                        callback(success, downloadedReplay, replayDataStream);
                    }
                    catch(Exception ex)
                    {
                        RxLog.Error("Error factorying replay from JSON", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string,string>(){ {"replay uid", uniqueID }, {"message", ex.Message} });
                        
                        BasicDialogPresenter.PresentDefaultBasicCloseDialog("label_error", GameDataManager.getLocalizedString("coop_dungeon_err_no_resp_from_mp_server"), null, false);

                        callback(false, null, replayDataStream);
                    }
                }
                else
                {
                    RxLog.Error("Unable to download replay. No Bytes");
                    callback(false, null, replayDataStream);
                }
            }
            else
            {
                RxLog.Error("Failed to download replay. Response Code: " + downloadRequest.responseCode);
                callback(false, null, replayDataStream);
            }
        }
    }

    public List<ReplayManagerEntry> sortedEntries
    {
        get
        {
            return _sortedEntries;
        }
    }

    /// <summary>
    /// Does nothing for an unknown ID.
    /// </summary>
    public void DeleteEntry(string uniqueID, bool save = true)
    {
        if (HasEntryForUniqueID(uniqueID))
        {
            ReplayManagerEntry entry = _entriesByUniqueID[uniqueID];
            DeleteEntry(entry, save);
        }
    }

    /// <summary>
    /// Removes the file and both index records. Save passes save as false while trimming, because
    /// calling back into Save would restart its loop mid-iteration.
    /// </summary>
    public void DeleteEntry(ReplayManagerEntry entry, bool save = true)
    {
        File.Delete(Application.persistentDataPath + "/" + entry.saveFileName);
        _sortedEntries.Remove(entry);
        _entriesByUniqueID.Remove(entry.uniqueID);
        
        if (save)
        {
            Save();
        }
    }
    
    public bool HasEntryForUniqueID(string uniqueID)
    {
        return _entriesByUniqueID.ContainsKey(uniqueID);
    }
    
    /// <summary>
    /// A key equal to a default-constructed RxGukey returns false without a lookup; any other key
    /// is looked up by its string form.
    /// </summary>
    public bool HasEntryForUniqueID(RxGukey uniqueID)
    {
        bool hasEntry = false;

        if (uniqueID != new RxGukey())
        {
            hasEntry = HasEntryForUniqueID(uniqueID.ToString());
        }

        return hasEntry;
    }

    public void PlayEntryWithGukey(RxGukey gukey)
    {
        PlayEntryWithGukey(gukey.ToString());
    }
    public void PlayEntryWithGukey(string uniqueID)
    {
        ReplayManagerEntry entry = null;

        if (_entriesByUniqueID.TryGetValue(uniqueID, out entry))
        {
            Play(entry);
        }
        else
        {
            RxLog.Warning("Unable to play Replay with unique ID: " + uniqueID, RxLog.ReportingMethod.LocalAndRemote);
        }
    }

    /// <summary>
    /// Reads and decompresses the file synchronously before handing it to
    /// ReplayVisualizer.PlayReplay; a missing file makes File.ReadAllBytes throw.
    /// </summary>
    public void Play(ReplayManagerEntry entry)
    {
        ReplayData replayData = LoadReplayDataFromDisk(entry.saveFileName);
        ReplayVisualizer.PlayReplay(replayData);
    }

    /// <summary>
    /// Same lookup as PlayEntryWithGukey, but it returns the loaded data instead of playing it;
    /// data is null when the result is false.
    /// </summary>
    public bool TryGetDataWithUniqueID(string uniqueID, out ReplayData data)
    {
        ReplayManagerEntry entry = null;

        if (_entriesByUniqueID.TryGetValue(uniqueID, out entry))
        {
            data = LoadReplayDataFromDisk(entry.saveFileName);
            return true;
        }
        else
        {
            RxLog.Log("Unable to play Replay with unique ID: " + uniqueID, RxLog.ReportingMethod.LocalAndRemote);
            data = null;
            return false;
        }
    }

    /// <summary>
    /// Builds a ReplayDataStreamed from the stored JSON and returns it typed as ReplayData, so
    /// local replays play through the streamed data type.
    /// </summary>
    public ReplayData LoadReplayDataFromDisk(string filename)
    {
        byte[] compressedBytes = GetCompressedBytesForReplay(filename);
        var jsonObject = new Engine.Network.JsonObject(Compressor.DecompressBytesToString(compressedBytes));
        return ReplayDataStreamed.FactoryFromJsonStreamed(jsonObject);
    }

    private byte[] GetCompressedBytesForReplay(string filename)
    {
        string destination = Application.persistentDataPath + "/" + filename;
        return File.ReadAllBytes(destination);
    }

    /// <summary>
    /// The file name is the replay's uniqueID plus .replay. The new entry strips that extension
    /// back off, so its uniqueID equals data.uniqueID.ToString(): ID abc gives abc.replay and then
    /// abc again.
    /// </summary>
    public void SaveReplayDataToDisk(ReplayData data)
    {
        string saveFileName = data.uniqueID.ToString() + REPLAY_EXTENSION;
        ReplayManagerEntry newEntry = new ReplayManagerEntry(data.recordingDate, data.name, saveFileName, data.playerWon, data.missionInfo.missionType);
        
        string destination = Application.persistentDataPath + "/" + saveFileName;
        string jsonString = String.Empty;
        // Serialisation, compression and the write share one try block, and a failure returns
        // before the index is touched, so a failed save adds no entry.
        try
        {
            jsonString = data.ToJson().ToString();
            System.GC.Collect();
            byte[] bytes = Compressor.CompressStringToBytes(jsonString);
            File.WriteAllBytes(destination, bytes);
            RxLog.Log("saved replay to " + destination + " " + jsonString.Length + " " + bytes.Length);

        }
        catch(Exception)
        {
            // The report carries the JSON length reached before the failure, the mission details
            // and the total managed memory.
            RxLog.Error("Error saving replay data to disk", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string,string>(){ 
                                                                                                                        { "fileSize", jsonString.Length.ToString() },
                                                                                                                        { "characterIDs",  data.missionInfo.characterIDs.ToContentString() },
                                                                                                                        { "xmlFilename", data.missionInfo.missionXMLFilename },
                                                                                                                        { "missionType", data.missionInfo.missionType.convertToString() },
                                                                                                                        { "totalMemoryUsage", System.GC.GetTotalMemory(false).ToString() }});
            return;
        }

        // New entries go to the front so the list stays newest first; the map assignment replaces
        // any earlier entry with the same ID.
        _sortedEntries.Insert(0, newEntry);
        _entriesByUniqueID[newEntry.uniqueID] = newEntry;
        Save();
    }

    private void Load()
    {
        // The index lives under the PlayerPrefs key ReplayManager; with nothing stored, both
        // collections stay empty.
        string replayManagerString = PlayerPrefs.GetString("ReplayManager", String.Empty);
        if (!replayManagerString.IsNullOrEmpty())
        {
            var jsonObject = new Engine.Network.JsonObject(replayManagerString);

            var entriesJsonArray = jsonObject.GetJsonArray("entries");
            for(var i = 0; i < entriesJsonArray.Count; i++)
            {
                // Each entry is parsed on its own, so one that throws, such as one with an unknown
                // missionType name, is skipped while the rest load.
                try
                {
                    var entry = ReplayManagerEntry.FactoryFromJson(entriesJsonArray.GetJsonObject(i));
                    _sortedEntries.Add(entry);
                    _entriesByUniqueID.Add(entry.uniqueID, entry);
                }
                catch(System.Exception e)
                {
                    e.ToString();
                }
            }
        }
    }

    private void Save()
    {
        Engine.Network.JsonObject allEntriesObject = new Engine.Network.JsonObject();
        Engine.Network.JsonArray jsonEntriesArray = new Engine.Network.JsonArray();

        try
        {
            // The counter advances only when an entry is written; deleting the entry at i shifts
            // the next one into place. Indices 0 to 50 are kept. With 53 entries, indices 51 and
            // 52, the two oldest, lose their files and records, and 51 are written.
            for (int i = 0; i < _sortedEntries.Count; )
            {
                if (i > 50)
                {
                    DeleteEntry(_sortedEntries[i], false);
                }
                else
                {
                    jsonEntriesArray.AddJsonObject(_sortedEntries[i++].ToJson());
                }
            }

            allEntriesObject.PutJsonArray("entries", jsonEntriesArray);
            string saveString = allEntriesObject.ToString();
            PlayerPrefs.SetString("ReplayManager", saveString);
        }
        catch(System.Exception)
        {
            RxLog.Log("Bad replay manager entries, deleting all");
            PlayerPrefs.SetString("ReplayManager", allEntriesObject.ToString());
            return;
        }
    }
}

/// <summary>
/// One index record per saved replay. uniqueID is not written to JSON; both constructors recompute
/// it from saveFileName.
/// </summary>
public class ReplayManagerEntry
{
    public System.DateTime savedDate;
    public string name;
    public string saveFileName;
    public bool shared;
    public bool playerWon = true;
    public MissionType missionType;

    public ReplayManagerEntry(System.DateTime savedDate, string name, string saveFileName, bool playerWon, MissionType missionTypeArg)
    {
        this.savedDate = savedDate;
        this.name = name;
        this.saveFileName = saveFileName;
        this.playerWon = playerWon;

        this.shared = false;

        this.missionType = missionTypeArg;

        uniqueID = Path.GetFileNameWithoutExtension(this.saveFileName);
    }

    public ReplayManagerEntry(Engine.Network.JsonObject obj)
    {
        // savedDate is restored from the double that ToJson writes. When absent, playerWon
        // defaults to true, shared to false and missionType to MissionType.Unknown.
        savedDate = savedDate.FromDouble(obj.GetDouble("savedDate"));
        name = obj.GetString("name");
        saveFileName = obj.GetString("saveFileName");
        uniqueID = Path.GetFileNameWithoutExtension(this.saveFileName);

        playerWon = obj.GetBool("playerWon", true);
        shared = obj.GetBool("shared", false);
        
        if(obj.ContainsKey("missionType"))
        {
            // Enum.Parse throws on a string that is not a MissionType member, which makes Load
            // skip this entry.
            missionType = (MissionType)System.Enum.Parse(typeof(MissionType), obj.GetString("missionType"));
        }
        else
        {
            missionType = MissionType.Unknown;
        }
    }

    public string uniqueID { get; private set; }

    public Engine.Network.JsonObject ToJson()
    {
        var result = new Engine.Network.JsonObject();

        result.PutDouble("savedDate", savedDate.ToDouble());
        result.PutString("name"     , name);
        result.PutString("saveFileName"     , saveFileName);
        result.PutBool("playerWon", playerWon);
        result.PutBool("shared", shared);
        result.PutString("missionType", missionType.convertToString());

        return result;
    }

    public static ReplayManagerEntry FactoryFromJson(Engine.Network.JsonObject obj)
    {
        return new ReplayManagerEntry(obj);
    }
}

}
