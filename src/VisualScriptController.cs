/*
 * Plays queued combat animation groups and free-running effect sequences, and owns a cache and
 * pool of VFX objects loaded from asset bundles. The constructor publishes the instance in a
 * static field and subscribes to animation events, which reactToEvent forwards to the playing
 * group. The owner calls tick repeatedly with elapsed time. Each call advances active effects,
 * then plays groups one at a time from the front of the queue. VFX paths are loaded by
 * CacheAndPoolVFX, usually ahead of time through precacheVFXForCharacter, and handed out by
 * getVFXInstance. shutdown releases the pool, the cache and their bundles, and may save or upload
 * the recorded replay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Game.Combat;
using AssetBundles;
using UnityEngine;

public class VisualScriptController : CoroutineExecutor
{
	public delegate void ScriptCompleteDelegate();

	/// <summary>
	/// Set by the constructor to the newest controller and cleared by shutdown.
	/// </summary>
	public static VisualScriptController instance;

	public static bool verboseVisualScriptDebug;

	public AnimationSequenceGroup currentGroup;

	public static float EVENT_TIMEOUT;

	public static string DEFAULT_STATUS_VFX_PATH;

	public static string DEFAULT_SHARED_VFX_PATH;

	/// <summary>
	/// Static scale applied to every tick; setCurrentGroup may replace it with the group's desired
	/// speed.
	/// </summary>
	public static float playbackSpeed;

	public static VFXDataBlock defaultHitVFX;

	public static VFXDataBlock defaultHealOverTimeVFX;

	public static VFXDataBlock defaultDamageOverTimeVFX;

	public static VFXDataBlock defaultRespawnVFX;

	public List<CharacterSpawnController> spawners = new List<CharacterSpawnController>();

	/// <summary>
	/// Effects that did not finish inside begin; tick advances them and drops each one once
	/// complete.
	/// </summary>
	private List<EffectSequence> activeEffectSequences = new List<EffectSequence>();

	/// <summary>
	/// Groups waiting to play, taken from index 0 in order; the playing group is held in
	/// currentGroup, not here.
	/// </summary>
	private List<AnimationSequenceGroup> groups = new List<AnimationSequenceGroup>();

	/// <summary>
	/// Maps a path to an inactive copy of the loaded prefab used as a template, or to an empty
	/// placeholder while loading.
	/// </summary>
	private Dictionary<string, GameObject> vfxCache = new Dictionary<string, GameObject>();

	/// <summary>
	/// Maps a path to inactive, ready-made instances handed out before any new copy is made.
	/// </summary>
	private Dictionary<string, Queue<GameObject>> vfxPool = new Dictionary<string, Queue<GameObject>>();

	public ReplayData replayData;

	static VisualScriptController()
	{
		playbackSpeed = 1f;
		EVENT_TIMEOUT = 4f;
		DEFAULT_STATUS_VFX_PATH = "vfx\\vfx_status\\prefabs\\";
		DEFAULT_SHARED_VFX_PATH = "vfx\\vfx_shared\\";
		if (defaultHitVFX == null)
		{
			defaultHitVFX = new VFXDataBlock();
			defaultHitVFX.delay = 0f;
			defaultHitVFX.duration = 0.2f;
			defaultHitVFX.spawnLocator = AbilityHitData.Locator.locator_hit;
			// Built from the shared folder constant, giving vfx\vfx_shared\hitflash_01, whose
			// second segment is later read as the bundle name.
			defaultHitVFX.name = DEFAULT_SHARED_VFX_PATH + "hitflash_01";
		}
		if (defaultHealOverTimeVFX == null)
		{
			defaultHealOverTimeVFX = new VFXDataBlock();
			defaultHealOverTimeVFX.delay = 0f;
			defaultHealOverTimeVFX.duration = 1f;
			defaultHealOverTimeVFX.spawnLocator = AbilityHitData.Locator.locator_characterRoot;
			defaultHealOverTimeVFX.name = DEFAULT_STATUS_VFX_PATH + "basic_heal";
		}
		if (defaultRespawnVFX == null)
		{
			defaultRespawnVFX = new VFXDataBlock();
			defaultRespawnVFX.delay = 0f;
			defaultRespawnVFX.duration = 0.2f;
			defaultRespawnVFX.spawnLocator = AbilityHitData.Locator.locator_characterRoot;
			defaultRespawnVFX.name = DEFAULT_STATUS_VFX_PATH + "respawn";
		}
	}

	public VisualScriptController(MissionInfo info, bool forceSaveReplay = true)
	{
		verboseVisualScriptDebug = BuildConfig.GetBoolConfigValue("VISUALSCRIPT_DEBUG");
		if (instance != null)
		{
			UnityEngine.Debug.LogWarning("ALREADY HAVE AN INSTANCE OF VisualScriptController ");
		}
		// A second controller replaces the first as instance after only a warning; the listener
		// added next is removed by shutdown.
		instance = this;
		EventManager.addListener<AnimationEventFired>(OnAnimationEventFired);
		// Recording needs mission info and the REPLAY_ENABLED setting; otherwise replayData stays
		// null and nothing is recorded or saved.
		if (info != null && BuildConfig.GetBoolConfigValue("REPLAY_ENABLED"))
		{
			replayData = new ReplayData(info.ticketID, info, info.missionDescription, forceSaveReplay);
		}
	}

	public static Engine.Network.JsonObject createJsonObject(string classIdent)
	{
		Engine.Network.JsonObject jsonObject = new Engine.Network.JsonObject();
		jsonObject.PutString("classIdent", classIdent);
		return jsonObject;
	}

	public void disableReplayRecording()
	{
		// Without replayData, playAnimationGroup records nothing and shutdown saves or uploads
		// nothing.
		replayData = null;
	}

	public void stopPersistentVFX(Character target = null)
	{
		foreach (CharacterSpawnController spawner in spawners)
		{
			// A null target clears persistent VFX on every spawned character; otherwise only on
			// the one with the same uniqueID.
			if (!(spawner.character == null) && (target == null || spawner.character.uniqueID == target.uniqueID))
			{
				spawner.character.activePersistentVFX.Clear();
			}
		}
	}

	/// <summary>
	/// Turns ability hit data into effects. Launch and beam effects go on seqItem. Hit effects go
	/// on seqItem, or, for projectiles, on a wait item appended to the attacker's sequence, so they
	/// play only when the projectile's hit event fires.
	/// </summary>
	public static void processFXList(List<AbilityHitData> fxList, Character attacker, Character target, MissionInstance mission, AnimationSequenceItem seqItem, bool createProjectileHitNames = true)
	{
		foreach (AbilityHitData fx in fxList)
		{
			string hitEventName = string.Empty;
			if (!RxExtensions.IsNull(fx.LaunchVFXData) && fx.LaunchVFXData.GetCount() > 0)
			{
				foreach (FXBaseDataBlock launchVFXDatum in fx.LaunchVFXData)
				{
					seqItem.addEffect(EffectSequence.factoryFromData(attacker.uniqueID, attacker.uniqueID, launchVFXDatum));
				}
			}
			if (fx is AbilityHitData_Beam)
			{
				foreach (BeamVFXDataBlock beamVFXDatum in (fx as AbilityHitData_Beam).BeamVFXData)
				{
					seqItem.addEffect(new EffectSequence_SingleTargetBeam(attacker, target, beamVFXDatum));
				}
			}
			else if (fx is AbilityHitData_Projectile)
			{
				if (createProjectileHitNames)
				{
					// One name per hit-data entry, shared by all of its projectiles so that a
					// single wait item serves them.
					hitEventName = Guid.NewGuid().ToString();
				}
				foreach (ProjectileVFXDataBlock projectileVFXDatum in (fx as AbilityHitData_Projectile).ProjectileVFXData)
				{
					EffectSequence_LaunchProjectile effectSequence_LaunchProjectile = new EffectSequence_LaunchProjectile(attacker, target, projectileVFXDatum);
					if (hitEventName != string.Empty)
					{
						effectSequence_LaunchProjectile.hitEventToFire = hitEventName;
					}
					else
					{
						// Without a generated name, the first projectile's own event name is
						// adopted and then assigned to the rest.
						hitEventName = effectSequence_LaunchProjectile.hitEventToFire;
					}
					seqItem.addEffect(effectSequence_LaunchProjectile);
				}
			}
			AnimationSequenceItem animationSequenceItem = seqItem;
			if (hitEventName != string.Empty)
			{
				AnimationSequence animationSequence = mission.animationGroup.getOrCreateSequenceForCharacter(attacker);
				animationSequenceItem = new AnimationSequenceItem_WaitForEvent(hitEventName, attacker.uniqueID);
				animationSequence.addSequenceItem(animationSequenceItem);
			}
			if (!RxExtensions.IsNull(fx.HitFXData) && fx.HitFXData.GetCount() > 0)
			{
				foreach (FXBaseDataBlock hitFXDatum in fx.HitFXData)
				{
					animationSequenceItem.addEffect(EffectSequence.factoryFromData(attacker.uniqueID, target.uniqueID, hitFXDatum));
				}
			}
			else if (!Character.IsSameTeam(target.teamType, attacker.teamType) && !VelmeTix.IsLowQualityDevice())
			{
				// With no hit data, a default flash is added only between different teams and only
				// when the device is not low quality.
				animationSequenceItem.addEffect(EffectSequence.factoryFromData(attacker.uniqueID, target.uniqueID, defaultHitVFX));
			}
		}
	}

	public void shutdown()
	{
		// The listener and instance are dropped first; then pooled copies and cached templates are
		// destroyed and each cached path's bundle is unloaded.
		EventManager.removeListener<AnimationEventFired>(OnAnimationEventFired);
		instance = null;
		foreach (Queue<GameObject> pool in vfxPool.Values)
		{
			foreach (GameObject item in pool)
			{
				UnityEngine.Object.DestroyImmediate(item);
			}
		}
		vfxPool.Clear();
		foreach (KeyValuePair<string, GameObject> cachedVFX in vfxCache)
		{
			string bundle = null;
			string asset = null;
			GetVFXBundleAndAssetFromPath(cachedVFX.Key, out bundle, out asset);
			if (bundle != null)
			{
				AssetBundleManager.UnloadAssetBundle(bundle);
			}
			UnityEngine.Object.DestroyImmediate(cachedVFX.Value);
		}
		vfxCache.Clear();
		// A replay is saved only after the intro tutorials are done, and only for a loss or when
		// forceSave is set; the uploads below are tried only in this branch.
		if (replayData != null && ClientAccountData.LocalPlayer.questManager.IntroTutorialsCompleted() && (!replayData.playerWon || replayData.forceSave))
		{
			Assets.Scripts.Game.Replay.ReplayManager.instance.SaveReplayDataToDisk(replayData);
			if (replayData != null && replayData.missionInfo.missionType == MissionType.GuildWarPvP && LoginManager.Instance.LastServerConnectionData.GuildWarReplaySharingEnabled)
			{
				Assets.Scripts.Game.Replay.ReplayManager.instance.UploadReplay(replayData.missionInfo.ticketID.ToString());
			}
			int minArenaTrophiesToShare = 650;
			// Arena replays are shared once the player holds at least 650 trophies and the server
			// enables sharing; a successful upload then looks up the opponent's name and posts a
			// chat event.
			if (replayData != null && replayData.missionInfo.missionType == MissionType.Arena && ClientAccountData.LocalPlayer.currency.getCurrency("trophy") >= minArenaTrophiesToShare && LoginManager.Instance.LastServerConnectionData.ReplaySharingEnabled)
			{
				Assets.Scripts.Game.Replay.ReplayManager.instance.UploadReplay(replayData.missionInfo.ticketID.ToString(), delegate(bool success)
				{
					if (success & (ClientAccountData.LocalPlayer != null))
					{
						List<string> list = new List<string>();
						list.Add(replayData.missionInfo.opponentGukey.ToString());
						GlobalDataCache.getPlayerData(list, delegate(bool playerLoadSuccess, List<Messages.account.RxAccount_PlayerSummary> results)
						{
							if (playerLoadSuccess)
							{
								string accountName = results[0].accountName;
								ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToMasterArenaStream(ChatSpecialEvent.FactorySpecialEventForArenaReplayShared(ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.RumplayerGukey.ToString(), accountName, replayData.missionInfo.ticketID.ToString(), replayData.playerWon));
							}
						});
					}
				});
			}
		}
	}

	private void OnAnimationEventFired(AnimationEventFired evt)
	{
		reactToEvent(evt.evt, evt.uniqueID);
	}

	/// <summary>
	/// Hands out an instance in one of three ways: a copy of whatever the cache holds after
	/// starting a load for an uncached path, a new inactive copy when the path is cached but its
	/// pool is empty, or a dequeued pooled instance.
	/// </summary>
	private GameObject GetPooledVFXInstance(string path)
	{
		GameObject vfxInstance = null;
		if (path.IsNullOrEmpty())
		{
			return null;
		}
		if (!vfxCache.ContainsKey(path))
		{
			// Paths containing _celebrate, and all paths on low-quality devices, skip the warning.
			if (!path.Contains("_celebrate") && !VelmeTix.IsLowQualityDevice())
			{
				RxLog.Warning("VFX not precached", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
				{
					{
						"vfxpath",
						path
					}
				});
			}
			// CacheAndPoolVFX puts a placeholder object (or the copy of a load that ends at once) in
			// vfxCache before its first yield; a path that does not resolve, or a load that fails at
			// once, leaves no entry and null is returned.
			StartCoroutine(CacheAndPoolVFX(path));
			if (vfxCache.ContainsKey(path))
			{
				vfxInstance = UnityEngine.Object.Instantiate(vfxCache[path]);
			}
		}
		else if (!vfxPool.ContainsKey(path) || vfxPool[path].Count == 0)
		{
			GameObject cachedVFX = vfxCache[path];
			if (cachedVFX != null)
			{
				vfxInstance = UnityEngine.Object.Instantiate(cachedVFX);
				vfxInstance.SetActive(value: false);
			}
		}
		else
		{
			vfxInstance = vfxPool[path].Dequeue();
		}
		return vfxInstance;
	}

	private void CreatePooledVFX(string path, int count = 1)
	{
		if (count <= 0)
		{
			return;
		}
		// Needs the template already in vfxCache; without it, this warns and adds nothing.
		if (!vfxCache.ContainsKey(path))
		{
			RxLog.Warning("AddPooledVFXInstance could not find VFX", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
			{
				{
					"vfxpath",
					path
				}
			});
			return;
		}
		Queue<GameObject> queue = null;
		if (!vfxPool.ContainsKey(path))
		{
			queue = new Queue<GameObject>();
			vfxPool[path] = queue;
		}
		else
		{
			queue = vfxPool[path];
		}
		for (int i = 0; i < count - queue.Count; i++)
		{
			GameObject vfxInstance = UnityEngine.Object.Instantiate(vfxCache[path]);
			vfxInstance.SetActive(value: false);
			queue.Enqueue(vfxInstance);
		}
	}

	public GameObject getVFXInstance(string path)
	{
		if (path == string.Empty)
		{
			return null;
		}
		// The result is null for an empty path or a path that cannot be loaded; pooled and
		// template copies are inactive, so it is activated before being returned.
		GameObject pooledVFXInstance = GetPooledVFXInstance(path);
		pooledVFXInstance.NullSafeSetActive(true);
		return pooledVFXInstance;
	}

	private void GetVFXBundleAndAssetFromPath(string path, out string bundle, out string asset)
	{
		// Splits on backslashes, taking the second segment as the bundle and the last as the
		// asset, so vfx\vfx_status\prefabs\respawn gives bundle vfx_status and asset respawn;
		// without a backslash, index 1 throws and both outputs come back null.
		string[] pathParts = path.Split('\\');
		string bundleName = null;
		string assetName = null;
		try
		{
			bundleName = pathParts[1];
			assetName = pathParts.SafeGetLastValue();
		}
		catch (Exception)
		{
			bundleName = null;
			assetName = null;
		}
		bundle = bundleName;
		asset = assetName;
	}

	public IEnumerator CacheAndPoolVFX(string path, int count = 1)
	{
		if (!path.IsNullOrEmpty() && !vfxCache.ContainsKey(path))
		{
			string assetBundleName = null;
			string assetName = null;
			GetVFXBundleAndAssetFromPath(path, out assetBundleName, out assetName);
			if (assetBundleName != null && assetName != null)
			{
				// The placeholder goes in first so that later calls see the path as cached while
				// the load runs, which keeps the same path from being loaded twice.
				vfxCache[path] = new GameObject("VfxLoading-" + assetName);
				vfxCache[path].SetActive(value: false);
				AssetBundleLoadAssetOperation loadVfxAssetOperation = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));
				while (loadVfxAssetOperation != null && !loadVfxAssetOperation.IsDone())
				{
					yield return null;
				}
				// The placeholder is removed whatever the outcome; after a failed load no entry
				// remains, so a later request starts a fresh load.
				UnityEngine.Object.Destroy(vfxCache[path]);
				vfxCache.Remove(path);
				GameObject asset = loadVfxAssetOperation.GetAsset<GameObject>();
				if (asset != null)
				{
					// The cache keeps an inactive instance of the loaded asset, and the pool's
					// copies are cloned from that instance.
					GameObject vfxInstance = UnityEngine.Object.Instantiate(asset);
					if (vfxInstance != null)
					{
						vfxInstance.SetActive(value: false);
						vfxCache[path] = vfxInstance;
						CreatePooledVFX(path, count);
					}
				}
				else
				{
					RxLog.Warning("Failed to load vfx from asset bundle", RxLog.ReportingMethod.LocalOnly, preempt: true, new Dictionary<string, string>
					{
						{
							"assetName",
							assetName
						},
						{
							"assetBundle",
							assetBundleName
						}
					});
					yield return null;
				}
			}
			else
			{
				RxLog.Warning("Unable to resolve asset bundle and asset name from vfx path: ", RxLog.ReportingMethod.LocalAndRemote, preempt: false, new Dictionary<string, string>
				{
					{
						"vfxPath",
						path
					}
				});
				yield return null;
			}
		}
		else
		{
			yield return null;
		}
	}

	/// <summary>
	/// Loads, one after another, every VFX prefab that a character's abilities name in launch, hit
	/// and projectile data and fxEvents, plus its persistent VFX, asking for amountToPool pooled
	/// copies of each.
	/// </summary>
	public IEnumerator precacheVFXForCharacter(Character c, int amountToPool = 4)
	{
		foreach (Ability ability in c.abilities)
		{
			if (ability.baseDamager != null && !RxExtensions.IsNull(ability.baseDamager.hitFX))
			{
				foreach (AbilityHitData hitFX in ability.baseDamager.hitFX)
				{
					if (!RxExtensions.IsNull(hitFX.LaunchVFXData))
					{
						foreach (FXBaseDataBlock launchVFXDatum in hitFX.LaunchVFXData)
						{
							// Only VFXDataBlock entries that are not MaterialVFXDataBlock are
							// loaded; projectile blocks are loaded without this check.
							if (launchVFXDatum is VFXDataBlock && !(launchVFXDatum is MaterialVFXDataBlock))
							{
								yield return CacheAndPoolVFX((launchVFXDatum as VFXDataBlock).name, amountToPool);
							}
						}
					}
					if (!RxExtensions.IsNull(hitFX.HitFXData))
					{
						foreach (FXBaseDataBlock hitFXDatum in hitFX.HitFXData)
						{
							if (hitFXDatum is VFXDataBlock && !(hitFXDatum is MaterialVFXDataBlock))
							{
								yield return CacheAndPoolVFX((hitFXDatum as VFXDataBlock).name, amountToPool);
							}
						}
					}
					if (hitFX is AbilityHitData_Projectile && !RxExtensions.IsNull((hitFX as AbilityHitData_Projectile).ProjectileVFXData))
					{
						foreach (ProjectileVFXDataBlock projectileVFXDatum in (hitFX as AbilityHitData_Projectile).ProjectileVFXData)
						{
							yield return CacheAndPoolVFX(projectileVFXDatum.name, amountToPool);
						}
					}
				}
			}
			if (ability.fxEvents.Count <= 0)
			{
				continue;
			}
			foreach (FXBaseDataBlock fxEvent in ability.fxEvents)
			{
				if (fxEvent is VFXDataBlock && !(fxEvent is MaterialVFXDataBlock))
				{
					yield return CacheAndPoolVFX((fxEvent as VFXDataBlock).name, amountToPool);
				}
			}
		}
		if (c.persistentVFXData.Count > 0)
		{
			using (List<PersistentVFXDataBlock>.Enumerator enumerator = c.persistentVFXData.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FXBaseDataBlock persistentVFX = enumerator.Current;
					if (persistentVFX is VFXDataBlock && !(persistentVFX is MaterialVFXDataBlock))
					{
						yield return CacheAndPoolVFX((persistentVFX as VFXDataBlock).name, amountToPool);
					}
				}
			}
		}
		yield return null;
	}

	public void playAnimationGroup(AnimationSequenceGroup group, bool saveInReplay = true)
	{
		if (group == null)
		{
			RxLog.Error("WTF?  got a null group", RxLog.ReportingMethod.LocalOnly, preempt: true);
		}
		// Groups play in the order they are added; the replay gets the same group unless
		// saveInReplay is false or recording is off.
		groups.Add(group);
		if (replayData != null && saveInReplay)
		{
			replayData.addGroup(group);
		}
	}

	public void ClearAnimationGroupCallbacks()
	{
		// Only queued groups lose their callback; the playing group is no longer in groups and
		// keeps its own.
		foreach (AnimationSequenceGroup group in groups)
		{
			group.scriptCompleteDelegate = null;
		}
	}

	public CharacterSpawnController getSpawnControllerForCharacter(RxGukey uniqueID)
	{
		foreach (CharacterSpawnController spawner in spawners)
		{
			if (!(spawner.character == null) && spawner.character.uniqueID == uniqueID)
			{
				return spawner;
			}
		}
		RxLog.Log("No CharacterSpawnController found for uniqueID: " + uniqueID.ToString());
		return null;
	}

	private void currentGroupFinished()
	{
		if (currentGroup.scriptCompleteDelegate != null)
		{
			currentGroup.scriptCompleteDelegate();
		}
		currentGroup = null;
	}

	private void setCurrentGroup(AnimationSequenceGroup group)
	{
		currentGroup = group;
		if (ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance != null)
		{
			// The static speed follows the group only while the local player has a visible mission
			// instance; otherwise the previous speed stays.
			playbackSpeed = group.desiredPlaybackSpeed;
		}
	}

	public void tick(float amt)
	{
		// Time is scaled before use: a 0.016 s step at playbackSpeed 2 advances effects and groups
		// by 0.032 s.
		amt *= playbackSpeed;
		int i = 0;
		// The index advances only when nothing was removed, so removing in place skips no effect.
		while (i < activeEffectSequences.Count)
		{
			activeEffectSequences[i].tick(amt, this);
			if (activeEffectSequences[i].complete)
			{
				activeEffectSequences.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
		if (!DoingNothing())
		{
			if (currentGroup == null)
			{
				// When no group is playing, the front of the queue becomes the current group.
				setCurrentGroup(groups[0]);
				groups.RemoveAt(0);
			}
			currentGroup.tick(amt);
			if (currentGroup.complete)
			{
				currentGroupFinished();
				// The next group is set right away but gets its first tick on the following call.
				if (groups.Count > 0)
				{
					if (verboseVisualScriptDebug)
					{
						RxLog.Log("moving to next group");
					}
					setCurrentGroup(groups[0]);
					groups.RemoveAt(0);
				}
			}
		}
	}

	public bool DoingNothing()
	{
		// True only with no group playing and none queued.
		return currentGroup == null && groups.Count <= 0;
	}

	public void reactToEvent(string eventName, RxGukey charUniqueID)
	{
		if (verboseVisualScriptDebug)
		{
			RxLog.Log("reactToEvent " + eventName + " " + charUniqueID);
		}
		if (currentGroup == null)
		{
			if (verboseVisualScriptDebug)
			{
				RxLog.Log("currentGroup is null, so not doing anything");
			}
			return;
		}
		currentGroup.reactToEvent(eventName, charUniqueID);
		// A group finished by an event is closed here, but the next queued group is only promoted
		// by the following tick.
		if (currentGroup.complete)
		{
			currentGroupFinished();
		}
	}

	public void playEffectsGroup(EffectSequenceGroup group)
	{
		if (verboseVisualScriptDebug)
		{
			RxLog.Log("playEffectsGroup " + group.effects.Count);
		}
		foreach (EffectSequence effect in group.effects)
		{
			if (effect != null)
			{
				if (verboseVisualScriptDebug)
				{
					RxLog.Log("  eff " + effect.ToString());
				}
				effect.begin(this);
				// Effects that complete during begin are never stored for ticking.
				if (!effect.complete)
				{
					activeEffectSequences.Add(effect);
				}
			}
		}
	}
}
