/*
 * Builds an endless chain of terrain blocks for the current biome and keeps its progress in
 * PlayerPrefs and a save file. Start restores the biome, the counters and the end position of the
 * last block. Update rolls a new biome whenever the current biome's block budget runs out.
 * spawnNewBlock is called with an id, then picks one block and places it so its "Start Point"
 * child sits on the previous "End Point". Each placed block is sent out as one tag line through a
 * "CreateXML" broadcast, and loadBlock turns such lines back into blocks, skipping ids already
 * listed in usedObjects.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[global::System.Serializable]
public class mainTerrain : MonoBehaviour
{

	/// <summary>
	/// When set, spawnNewBlock places this block every time and skips the biome counters and block
	/// selection.
	/// </summary>
	public GameObject testBlock;

	public bool useOrchard;

	public bool useCliff;

	public bool useSwamp;

	public bool useSnow;

	public bool useCave;

	public bool useDesert;

	/// <summary>
	/// Blocks left in the current biome. spawnNewBlock lowers it by one per block, it reaches 0 at
	/// the exit block, and Update rolls a new biome while it is 0 or below.
	/// </summary>
	public int biomeCount;

	public xmlManager xmlScript;

	public GameObject[] orchardTerrain;

	public GameObject[] cliffTerrain;

	public GameObject[] swampTerrain;

	public GameObject[] snowTerrain;

	public GameObject[] caveTerrain;

	public GameObject[] desertTerrain;

	public GameObject terrain;

	/// <summary>
	/// Prefab list of the current biome. All name searches for block choice, statues and quests
	/// read only this array.
	/// </summary>
	private GameObject[] terrainObjects;

	private int curBlock;

	private bool canCheck;

	private string theString;

	/// <summary>
	/// World position where the next block's "Start Point" is placed, taken from the "End Point" of
	/// the block spawned last.
	/// </summary>
	private Vector3 lastEndPosition;

	private int lastObj;

	/// <summary>
	/// Ids of blocks already placed or loaded. loadBlock skips ids found here and removeBlockId
	/// takes them out.
	/// </summary>
	private Array usedObjects;

	/// <summary>
	/// Length the current biome was rolled with. When biomeCount equals this minus one, the block
	/// being spawned is the biome's first and becomes its entrance.
	/// </summary>
	private int origBiomeCount;

	/// <summary>
	/// Allows at most one statue block between biome rolls: set when Update rolls a biome, cleared
	/// once a statue spawns.
	/// </summary>
	private bool canSpawnStatue;

	/// <summary>
	/// This and the next four fields are countdowns lowered by one per spawned block. A special
	/// block kind is offered only once its count is 0 or below, and finding one resets its count. A
	/// questCount below -30 makes Update force the quest's biome.
	/// </summary>
	private int saveCount;

	private int elderCount;

	private int uncommonCount;

	private int altarCount;

	private int questCount;

	private string currentBiome;

	/// <summary>
	/// Every biome's prefabs joined into one array, so loadBlock can find a saved block by name
	/// whatever biome it came from.
	/// </summary>
	private GameObject[] allTerrain;

	public mainTerrain()
	{
		// Start overwrites all five counters from PlayerPrefs, where a missing key reads as 0, so
		// the counts set here hold only until Start runs.
		useOrchard = true;
		biomeCount = 8;
		canCheck = true;
		saveCount = 5;
		elderCount = 10;
		uncommonCount = 3;
		altarCount = 20;
		questCount = 5;
	}

	public virtual void Start()
	{
		// loadBlock keeps only the first name match, so the join order swamp, cliff, orchard,
		// snow, cave, desert decides which prefab is used if two biomes share a name.
		allTerrain = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject),
			RuntimeServices.AddArrays(typeof(GameObject),
				RuntimeServices.AddArrays(typeof(GameObject),
					RuntimeServices.AddArrays(typeof(GameObject),
						RuntimeServices.AddArrays(typeof(GameObject), swampTerrain, cliffTerrain),
						orchardTerrain),
					snowTerrain),
				caveTerrain),
			desertTerrain);
		// Ids 0 to 2 are the three starting blocks that deleteGame writes to the save file, so
		// loadBlock never instantiates them again.
		usedObjects = new Array(new object[3] { 0, 1, 2 });
		currentBiome = PlayerPrefs.GetString("currentBiome");
		// GetInt returns 0 for a missing key, so a fresh game keeps the inspector value. Only if
		// that value is also 0 is a random length rolled.
		int savedBiomeCount = PlayerPrefs.GetInt("biomeCount");
		if (savedBiomeCount != 0)
		{
			biomeCount = savedBiomeCount;
		}
		if (biomeCount == 0)
		{
			updateBiomeCount();
		}
		// These replace the constructor defaults. With no saved keys they all become 0, so
		// uncommon, save, quest and altar blocks can be offered from the first spawn.
		saveCount = PlayerPrefs.GetInt("saveCount");
		elderCount = PlayerPrefs.GetInt("elderCount");
		uncommonCount = PlayerPrefs.GetInt("uncommonCount");
		questCount = PlayerPrefs.GetInt("questCount");
		altarCount = PlayerPrefs.GetInt("altarCount");
		// A biome restored part-way keeps the length it was rolled with, so no second entrance comes.
		origBiomeCount = PlayerPrefs.HasKey("origBiomeCount") ? PlayerPrefs.GetInt("origBiomeCount") : biomeCount;
		PlayerPrefs.SetInt("origBiomeCount", origBiomeCount);
		// With no saved biome, each enabled flag overrides the ones before it, so the last enabled
		// flag in the order orchard, cliff, swamp, snow, cave, desert decides. Example: useOrchard
		// and useSnow both on gives snow.
		if (currentBiome == string.Empty)
		{
			if (useOrchard)
			{
				terrainObjects = orchardTerrain;
				currentBiome = "orchard";
			}
			if (useCliff)
			{
				terrainObjects = cliffTerrain;
				currentBiome = "cliff";
			}
			if (useSwamp)
			{
				terrainObjects = swampTerrain;
				currentBiome = "swamp";
			}
			if (useSnow)
			{
				terrainObjects = snowTerrain;
				currentBiome = "snow";
			}
			if (useCave)
			{
				terrainObjects = caveTerrain;
				currentBiome = "cave";
			}
			if (useDesert)
			{
				terrainObjects = desertTerrain;
				currentBiome = "desert";
			}
		}
		else
		{
			if (currentBiome == "orchard")
			{
				terrainObjects = orchardTerrain;
			}
			if (currentBiome == "cliff")
			{
				terrainObjects = cliffTerrain;
			}
			if (currentBiome == "swamp")
			{
				terrainObjects = swampTerrain;
			}
			if (currentBiome == "snow")
			{
				terrainObjects = snowTerrain;
			}
			if (currentBiome == "cave")
			{
				terrainObjects = caveTerrain;
			}
			if (currentBiome == "desert")
			{
				terrainObjects = desertTerrain;
			}
		}
		PlayerPrefs.SetString("currentBiome", currentBiome);
		// An empty biome can place no blocks, so the count is zeroed and the next Update rolls
		// another biome.
		if (terrainObjects.Length == 0)
		{
			biomeCount = 0;
		}
		float lastPosX = PlayerPrefs.GetFloat("lastPosX");
		float lastPosY = PlayerPrefs.GetFloat("lastPosY");
		// A saved x of 0 is read as no saved position, and the chain then starts at x 111.5. The
		// three starting blocks written by deleteGame sit at x 0, 37 and 74.
		if (lastPosX == 0f)
		{
			lastEndPosition = new Vector3(111.5f, 0f, 0f);
		}
		else
		{
			lastEndPosition = new Vector3(lastPosX, lastPosY, 0f);
		}
	}

	/// <summary>
	/// Resets the save in two parts. It rewrites SaveData.xml with three fixed orchard blocks in
	/// the same tag format spawnNewBlock broadcasts. It then wipes PlayerPrefs but carries over the
	/// graphics and volume settings read before DeleteAll.
	/// </summary>
	public virtual void deleteGame()
	{
		string persistentDataPath = Application.persistentDataPath;
		string fileName = "SaveData.xml";
		global::System.IO.StreamWriter writer = null;
		global::System.IO.FileInfo fileInfo = new global::System.IO.FileInfo(RuntimeServices.op_Addition(RuntimeServices.op_Addition(persistentDataPath, "/"), fileName));
		// FileInfo.Delete does nothing when the file is absent, so this also works on a first run.
		fileInfo.Delete();
		writer = fileInfo.CreateText();
		writer.WriteLine("<0><type>orchard-elder01(Clone)</type><x>0</x><y>0</y><z>0</z></0>");
		writer.WriteLine("<1><type>orchard-uncommon-large01(Clone)</type><x>37</x><y>0</y><z>0</z></1>");
		writer.WriteLine("<2><type>orchard-common-large02(Clone)</type><x>74</x><y>0</y><z>0</z></2>");
		writer.Close();
		// Settings must be read before DeleteAll and written back after it, or they would be lost
		// along with the game progress.
		int shadowSet = PlayerPrefs.GetInt("shadowSet");
		int dofSet = PlayerPrefs.GetInt("dofSet");
		int bloomSet = PlayerPrefs.GetInt("bloomSet");
		int sunshaftSet = PlayerPrefs.GetInt("sunshaftSet");
		int contrastSet = PlayerPrefs.GetInt("contrastSet");
		int vignetteSet = PlayerPrefs.GetInt("vignetteSet");
		int grainSet = PlayerPrefs.GetInt("grainSet");
		float volumeSet = PlayerPrefs.GetFloat("volumeSet");
		// This also clears currentBiome, biomeCount, the counters and lastPosX, so the next Start
		// begins a new run from its defaults.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("playerBlock", -1);
		PlayerPrefs.SetInt("health", 10);
		PlayerPrefs.SetFloat("hunger", 10f);
		PlayerPrefs.SetFloat("energy", 10f);
		PlayerPrefs.SetInt("experience", 0);
		PlayerPrefs.SetInt("shadowSet", shadowSet);
		PlayerPrefs.SetInt("dofSet", dofSet);
		PlayerPrefs.SetInt("bloomSet", bloomSet);
		PlayerPrefs.SetInt("sunshaftSet", sunshaftSet);
		PlayerPrefs.SetInt("contrastSet", contrastSet);
		PlayerPrefs.SetInt("vignetteSet", vignetteSet);
		PlayerPrefs.SetInt("grainSet", grainSet);
		PlayerPrefs.SetFloat("volumeSet", volumeSet);
		PlayerPrefs.SetInt("firstTimeLoaded", 1);
	}

	/// <summary>
	/// Runs each frame but acts only while biomeCount is 0 or below. It rolls a biome index: 0
	/// orchard, 1 cliff, 2 swamp, 3 cave, 4 snow, 5 desert. On a hit with a non-empty array it
	/// switches terrainObjects and rolls a new length.
	/// </summary>
	public virtual void Update()
	{
		int biomeIndex = default(int);
		GameObject[] previousTerrain = default(GameObject[]);
		if (biomeCount <= 0)
		{
			canSpawnStatue = true;
			// Random.Range with ints excludes the upper bound, so this gives 0 to 5.
			biomeIndex = Random.Range(0, 6);
			// questCount keeps falling by one per block while no quest block is found. Below -30
			// the biome the quest needs is forced, and resetting to -30 means one more spawned
			// block is needed before the next forced roll.
			if (questCount < -30)
			{
				biomeIndex = forceBiome();
				MonoBehaviour.print(RuntimeServices.op_Addition("rand biome chosen: ", biomeIndex));
				questCount = -30;
			}
			// Kept so a roll that changed nothing can be detected below.
			previousTerrain = terrainObjects;
			if (biomeIndex == 0 && orchardTerrain.Length != 0)
			{
				terrainObjects = orchardTerrain;
				currentBiome = "orchard";
				updateBiomeCount();
			}
			if (biomeIndex == 1 && cliffTerrain.Length != 0)
			{
				terrainObjects = cliffTerrain;
				currentBiome = "cliff";
				updateBiomeCount();
			}
			if (biomeIndex == 2 && swampTerrain.Length != 0)
			{
				terrainObjects = swampTerrain;
				currentBiome = "swamp";
				updateBiomeCount();
			}
			if (biomeIndex == 3 && caveTerrain.Length != 0)
			{
				terrainObjects = caveTerrain;
				currentBiome = "cave";
				updateBiomeCount();
			}
			if (biomeIndex == 4 && snowTerrain.Length != 0)
			{
				terrainObjects = snowTerrain;
				currentBiome = "snow";
				updateBiomeCount();
			}
			if (biomeIndex == 5 && desertTerrain.Length != 0)
			{
				terrainObjects = desertTerrain;
				currentBiome = "desert";
				updateBiomeCount();
			}
		}
		// If the roll picked the biome already running, an empty array or an index with no branch,
		// terrainObjects is unchanged. biomeCount then goes back to 0, so the next frame rolls
		// again. When biomeCount was above 0, previousTerrain stays null and this only checks for
		// an empty array.
		if (terrainObjects.Length == 0 || RuntimeServices.op_Equality(previousTerrain, terrainObjects))
		{
			biomeCount = 0;
		}
	}

	/// <summary>
	/// Rolls a biome length of 18 to 23 blocks (upper bound excluded) and saves it with the biome
	/// name. origBiomeCount gets the same value, so the first spawn after this becomes the
	/// entrance.
	/// </summary>
	public virtual void updateBiomeCount()
	{
		biomeCount = Random.Range(18, 24);
		origBiomeCount = biomeCount;
		PlayerPrefs.SetInt("origBiomeCount", origBiomeCount);
		PlayerPrefs.SetInt("biomeCount", biomeCount);
		PlayerPrefs.SetString("currentBiome", currentBiome);
	}

	/// <summary>
	/// Places the next block for id withId, and each call spends one block of the biome. At 0 it
	/// places the biome's exit and at origBiomeCount minus one its entrance; otherwise it may try a
	/// statue, then rolls a block kind. If nothing was placed, the biome count is given back and
	/// the method calls itself again, while the other counters stay lowered by each try.
	/// </summary>
	public virtual void spawnNewBlock(int withId)
	{
		GameObject newBlock = default(GameObject);
		int i = default(int);
		int found = default(int);
		bool spawnRegular = default(bool);
		float darkKarma = default(float);
		float lightKarma = default(float);
		int darkPowerRank = default(int);
		int lightPowerRank = default(int);
		int powerLimit = default(int);
		GameObject statueBlock = default(GameObject);
		int statueRoll = default(int);
		float darkRatio = default(float);
		float roll = default(float);
		int blockRoll = default(int);
		Array candidates = default(Array);
		string blockKind = default(string);
		int dashIndex = default(int);
		GameObject candidate = default(GameObject);
		int chosenIndex = default(int);
		GameObject startPoint = default(GameObject);
		GameObject endPoint = default(GameObject);
		string xmlLine = default(string);
		Vector3 position = default(Vector3);
		if (testBlock == null)
		{
			// All counters drop before choosing, so a kind whose count reaches 0 on this very
			// block can already be offered.
			biomeCount--;
			elderCount--;
			saveCount--;
			uncommonCount--;
			questCount--;
			altarCount--;
			MonoBehaviour.print(RuntimeServices.op_Addition("Quest Count: ", questCount));
			PlayerPrefs.SetInt("saveCount", saveCount);
			PlayerPrefs.SetInt("elderCount", elderCount);
			PlayerPrefs.SetInt("uncommonCount", uncommonCount);
			PlayerPrefs.SetInt("altarCount", altarCount);
			PlayerPrefs.SetInt("questCount", questCount);
			PlayerPrefs.SetInt("biomeCount", biomeCount);
			PlayerPrefs.SetString("currentBiome", currentBiome);
			newBlock = null;
			i = 0;
			found = 0;
			// Example with origBiomeCount 20: the first call lowers biomeCount to 19 and places
			// the entrance. Calls at 18 down to 1 place regular or statue blocks, and the call
			// reaching 0 places the exit.
			if (biomeCount != 0)
			{
				if (biomeCount != origBiomeCount - 1)
				{
					spawnRegular = true;
					darkKarma = PlayerPrefs.GetFloat("darkKarma");
					lightKarma = PlayerPrefs.GetFloat("lightKarma");
					darkPowerRank = PlayerPrefs.GetInt("darkPowerRank");
					lightPowerRank = PlayerPrefs.GetInt("lightPowerRank");
					powerLimit = PlayerPrefs.GetInt("powerLimit");
					statueBlock = null;
					// A 1 in 4 roll, used only while canSpawnStatue holds.
					statueRoll = Random.Range(0, 4);
					if (statueRoll == 3 && canSpawnStatue)
					{
						// With both ranks under the limit, karma decides which side is tried. The
						// overrides below handle one-sided karma: only light karma gives 1, so
						// light always; only dark gives 0, so dark always; equal karma gives an
						// even split, which also covers both being 0.
						if (darkPowerRank < powerLimit && lightPowerRank < powerLimit)
						{
							// darkRatio is the chance that a light statue is tried, since a roll
							// above it goes to the dark branch. Example: dark 3, light 1 gives
							// 0.25, so the dark branch is taken 75% of the time. Both karmas at 0
							// would give NaN, and the equality check below catches this case.
							darkRatio = lightKarma / (darkKarma + lightKarma);
							if (darkKarma == 0f && lightKarma != 0f)
							{
								darkRatio = 1f;
							}
							if (darkKarma != 0f && lightKarma == 0f)
							{
								darkRatio = 0f;
							}
							if (darkKarma == lightKarma)
							{
								darkRatio = 0.5f;
							}
							roll = Random.Range(0f, 1f);
							// darkRatio at or above the roll tries light. A failed lookup leaves
							// spawnRegular true, so a regular block is rolled instead.
							if (!(darkRatio >= roll))
							{
								statueBlock = checkForDarkPower(darkPowerRank);
								if (statueBlock != null)
								{
									newBlock = (GameObject)Object.Instantiate(statueBlock, lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
									spawnRegular = false;
									canSpawnStatue = false;
								}
							}
							else
							{
								statueBlock = checkForLightPower(lightPowerRank);
								if (statueBlock != null)
								{
									newBlock = (GameObject)Object.Instantiate(statueBlock, lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
									spawnRegular = false;
									canSpawnStatue = false;
								}
							}
						}
						else
						{
							// Here at least one rank has reached the limit, so at most one of
							// these two lookups runs, for the side still under the limit.
							if (darkPowerRank < powerLimit)
							{
								statueBlock = checkForDarkPower(darkPowerRank);
								if (statueBlock != null)
								{
									newBlock = (GameObject)Object.Instantiate(statueBlock, lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
									spawnRegular = false;
									canSpawnStatue = false;
								}
							}
							if (lightPowerRank < powerLimit)
							{
								statueBlock = checkForLightPower(lightPowerRank);
								if (statueBlock != null)
								{
									newBlock = (GameObject)Object.Instantiate(statueBlock, lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
									spawnRegular = false;
									canSpawnStatue = false;
								}
							}
						}
					}
					if (spawnRegular)
					{
						// Values 0 to 16 map to kinds: 0-1 uncommon, 2 save, 3-5 quest, 6 puzzle,
						// 7 altar, 8-16 common, so common comes up 9 times in 17. Kinds other than
						// puzzle and common also need their countdown at 0 or below. Otherwise no
						// candidate is added and the block is retried.
						blockRoll = Random.Range(0, 17);
						candidates = new Array();
						blockKind = null;
						if (blockRoll >= 0 && blockRoll <= 1 && uncommonCount <= 0)
						{
							for (i = 0; i < terrainObjects.Length; i++)
							{
								found = terrainObjects[i].name.IndexOf("-uncommon-");
								if (found != -1)
								{
									candidates.Add(terrainObjects[i]);
									// The count resets only when a match is found, so it keeps
									// falling in a biome with no uncommon prefab.
									uncommonCount = 3;
									PlayerPrefs.SetInt("uncommonCount", uncommonCount);
									blockKind = "Uncommon";
								}
							}
						}
						if (blockRoll == 2 && saveCount <= 0)
						{
							for (i = 0; i < terrainObjects.Length; i++)
							{
								found = terrainObjects[i].name.IndexOf("save");
								if (found != -1)
								{
									candidates.Add(terrainObjects[i]);
									saveCount = 10;
									PlayerPrefs.SetInt("saveCount", saveCount);
									blockKind = "Save";
								}
							}
						}
						if (blockRoll >= 3 && blockRoll <= 5 && questCount <= 0)
						{
							// getQuestBlock itself resets questCount and raises altarCount when it
							// finds a block.
							GameObject questBlock = getQuestBlock();
							if (questBlock != null)
							{
								candidates.Add(questBlock);
								blockKind = "Quest";
							}
						}
						if (blockRoll == 6)
						{
							for (i = 0; i < terrainObjects.Length; i++)
							{
								found = terrainObjects[i].name.IndexOf("-puzzle");
								if (found != -1)
								{
									candidates.Add(terrainObjects[i]);
									blockKind = "Puzzle";
								}
							}
						}
						if (blockRoll == 7 && altarCount <= 0)
						{
							for (i = 0; i < terrainObjects.Length; i++)
							{
								found = terrainObjects[i].name.IndexOf("-altar");
								if (found != -1)
								{
									candidates.Add(terrainObjects[i]);
									altarCount = 20;
									PlayerPrefs.SetInt("altarCount", altarCount);
									blockKind = "Altar";
								}
							}
						}
						if (blockRoll > 7)
						{
							for (i = 0; i < terrainObjects.Length; i++)
							{
								found = terrainObjects[i].name.IndexOf("-common-");
								if (found != -1)
								{
									candidates.Add(terrainObjects[i]);
									blockKind = "Common";
								}
							}
						}
						dashIndex = default(int);
						candidate = null;
						// Drawn before the length is checked. Range(0, 0) returns 0, and this
						// index is what lastObj keeps.
						chosenIndex = Random.Range(0, candidates.length);
						// Two or more candidates use the random index, and exactly one uses index
						// 0. A prefab whose name holds "dash" is placed only when dashPower is 1;
						// otherwise newBlock stays null and the whole choice is retried.
						if (candidates.length != 0 && candidates.length != 1)
						{
							candidate = (candidates[chosenIndex] as GameObject);
							dashIndex = candidate.name.IndexOf("dash");
							if (dashIndex == -1)
							{
								newBlock = (GameObject)Object.Instantiate(candidates[chosenIndex] as GameObject, lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
							}
							else
							{
								if (PlayerPrefs.GetInt("dashPower") == 1)
								{
									newBlock = (GameObject)Object.Instantiate(candidates[chosenIndex] as GameObject, lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
								}
								else
								{
									MonoBehaviour.print("BLOCK THAT REQUIRES DASH SHOWED UP. HAVE TO RETRY.");
								}
							}
						}
						if (candidates.length == 1)
						{
							candidate = (candidates[0] as GameObject);
							dashIndex = candidate.name.IndexOf("dash");
							if (dashIndex == -1)
							{
								newBlock = (GameObject)Object.Instantiate(candidates[0] as GameObject, lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
							}
							else
							{
								if (PlayerPrefs.GetInt("dashPower") == 1)
								{
									newBlock = (GameObject)Object.Instantiate(candidates[0] as GameObject, lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
								}
								else
								{
									MonoBehaviour.print("BLOCK THAT REQUIRES DASH SHOWED UP. HAVE TO RETRY");
								}
							}
						}
						// An empty list only logs here. newBlock stays null, so the retry below
						// runs.
						if (candidates.length == 0)
						{
							if (blockKind == null)
							{
								MonoBehaviour.print("No block was chosen. Requirements were not met for given type.");
							}
							else
							{
								MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Failed to choose ", blockKind), " block."));
							}
						}
					}
				}
				else
				{
					// A prefab whose name contains "entrance" begins the biome.
					for (i = 0; i < terrainObjects.Length; i++)
					{
						found = terrainObjects[i].name.IndexOf("entrance");
						if (found != -1)
						{
							newBlock = (GameObject)Object.Instantiate(terrainObjects[i], lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
						}
					}
				}
			}
			else
			{
				// biomeCount 0 ends the biome with its "exit" prefab. The next Update sees 0 and
				// rolls the next biome.
				for (i = 0; i < terrainObjects.Length; i++)
				{
					found = terrainObjects[i].name.IndexOf("exit");
					if (found != -1)
					{
						newBlock = (GameObject)Object.Instantiate(terrainObjects[i], lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
					}
				}
			}
			if (newBlock != null)
			{
				// Recorded so loadBlock will not place this id a second time.
				usedObjects.Add(withId);
				newBlock.transform.parent = terrain.transform;
				newBlock.BroadcastMessage("receiveId", withId, SendMessageOptions.DontRequireReceiver);
				startPoint = newBlock.transform.Find("Start Point").gameObject;
				// The Start Point's local offset is subtracted so that point lands on
				// lastEndPosition. Example: end at (150, 2) with start offset (-18, 1) puts the
				// block at (168, 1); z is then forced to 0.
				newBlock.transform.position = lastEndPosition - startPoint.transform.localPosition;
				position = newBlock.transform.position;
				position.z = 0f;
				newBlock.transform.position = position;
				// The new End Point becomes the anchor for the next call and is saved, so Start
				// can resume the chain after a reload.
				endPoint = newBlock.transform.Find("End Point").gameObject;
				lastEndPosition = endPoint.transform.position;
				PlayerPrefs.SetFloat("lastPosX", endPoint.transform.position.x);
				PlayerPrefs.SetFloat("lastPosY", endPoint.transform.position.y);
				// Builds one line of the form <id><type>name</type><x>…</x><y>…</y><z>…</z></id>,
				// the same format deleteGame writes and loadBlock parses. The name carries the
				// "(Clone)" suffix that Instantiate adds.
				xmlLine = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<", withId), "><type>"), newBlock.transform.name.ToString()), "</type><x>");
				xmlLine = RuntimeServices.op_Addition(RuntimeServices.op_Addition(xmlLine, newBlock.transform.position.x.ToString()), "</x><y>");
				xmlLine = RuntimeServices.op_Addition(RuntimeServices.op_Addition(xmlLine, newBlock.transform.position.y.ToString()), "</y><z>");
				xmlLine = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(xmlLine, newBlock.transform.position.z.ToString()), "</z></"), withId), ">");
				// Sent with DontRequireReceiver, so nothing fails if no component here handles
				// CreateXML.
				BroadcastMessage("CreateXML", xmlLine, SendMessageOptions.DontRequireReceiver);
				lastObj = chosenIndex;
			}
			else
			{
				// Only biomeCount is restored before retrying. The other counters were lowered by
				// this attempt and stay lowered.
				biomeCount++;
				spawnNewBlock(withId);
			}
		}
		else
		{
			// Test mode places testBlock with the same snapping and saving, but leaves the
			// counters and usedObjects alone. chosenIndex is still 0 here.
			newBlock = (GameObject)Object.Instantiate(testBlock, lastEndPosition, Quaternion.Euler(0f, 0f, 0f));
			newBlock.transform.parent = terrain.transform;
			newBlock.BroadcastMessage("receiveId", withId, SendMessageOptions.DontRequireReceiver);
			startPoint = newBlock.transform.Find("Start Point").gameObject;
			newBlock.transform.position = lastEndPosition - startPoint.transform.localPosition;
			position = newBlock.transform.position;
			position.z = 0f;
			newBlock.transform.position = position;
			endPoint = newBlock.transform.Find("End Point").gameObject;
			lastEndPosition = endPoint.transform.position;
			PlayerPrefs.SetFloat("lastPosX", endPoint.transform.position.x);
			PlayerPrefs.SetFloat("lastPosY", endPoint.transform.position.y);
			xmlLine = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<", withId), "><type>"), newBlock.transform.name.ToString()), "</type><x>");
			xmlLine = RuntimeServices.op_Addition(RuntimeServices.op_Addition(xmlLine, newBlock.transform.position.x.ToString()), "</x><y>");
			xmlLine = RuntimeServices.op_Addition(RuntimeServices.op_Addition(xmlLine, newBlock.transform.position.y.ToString()), "</y><z>");
			xmlLine = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(xmlLine, newBlock.transform.position.z.ToString()), "</z></"), withId), ">");
			BroadcastMessage("CreateXML", xmlLine, SendMessageOptions.DontRequireReceiver);
			lastObj = chosenIndex;
		}
	}

	/// <summary>
	/// Coroutine that rebuilds one saved block from a line in spawnNewBlock's format. It finds the
	/// prefab by name in allTerrain, reads the x, y and z floats and the leading id, and
	/// instantiates the block unless its id is already in usedObjects.
	/// </summary>
	public virtual global::System.Collections.IEnumerator loadBlock(string blockInfo)
	{
		int type1 = blockInfo.IndexOf("<type>");
		int type2 = blockInfo.IndexOf("</type>");
		// A length of type2 - type1 - 6 would be the whole name; 7 fewer drops the "(Clone)"
		// suffix so the name equals a prefab name. Example: <type>orchard-elder01(Clone)</type>
		// gives orchard-elder01.
		string blockType = blockInfo.Substring(type1 + 6, type2 - type1 - 13);
		int blockNumber = -1;
		for (int i = 0; i < allTerrain.Length; i++)
		{
			string name = allTerrain[i].name;
			if (name == blockType)
			{
				blockNumber = i;
				// Setting i past the end stops the loop at the first match.
				i = allTerrain.Length;
			}
		}
		if (blockNumber == -1)
		{
			MonoBehaviour.print("NO BLOCK WAS FOUND WHEN LOOKING TO LOAD A NEW BLOCK");
		}
		int x1 = blockInfo.IndexOf("<x>");
		int x2 = blockInfo.IndexOf("</x>");
		string blockX = blockInfo.Substring(x1 + 3, x2 - x1 - 3);
		float xFloat = UnityBuiltins.parseFloat(blockX);
		int y1 = blockInfo.IndexOf("<y>");
		int y2 = blockInfo.IndexOf("</y>");
		string blockY = blockInfo.Substring(y1 + 3, y2 - y1 - 3);
		float yFloat = UnityBuiltins.parseFloat(blockY);
		int z1 = blockInfo.IndexOf("<z>");
		int z2 = blockInfo.IndexOf("</z>");
		string blockZ = blockInfo.Substring(z1 + 3, z2 - z1 - 3);
		float zFloat = UnityBuiltins.parseFloat(blockZ);
		int bracket1 = blockInfo.IndexOf("<");
		int bracket2 = blockInfo.IndexOf(">");
		// With the line starting at '<', bracket1 is 0, so a length of bracket2 - 1 covers exactly
		// the id text. Example: <12><type>… gives 12.
		string idString = blockInfo.Substring(bracket1 + 1, bracket2 - 1);
		int id = UnityBuiltins.parseInt(idString);
		// Rebuilt with the three starting ids if loadBlock runs before Start has set it.
		if (RuntimeServices.EqualityOperator(usedObjects, null))
		{
			usedObjects = new Array(new object[3] { 0, 1, 2 });
			MonoBehaviour.print("used objects was built");
		}
		for (int j = 0; j < usedObjects.length; j++)
		{
			object usedId = usedObjects[j];
			// A known id is marked -1 and the loop ends, so that block is not placed again.
			if (RuntimeServices.EqualityOperator(usedId, id))
			{
				id = -1;
				j = usedObjects.length;
			}
		}
		if (id != -1)
		{
			usedObjects.Add(id);
			GameObject newBlock = (GameObject)Object.Instantiate(allTerrain[blockNumber], new Vector3(xFloat, yFloat, zFloat), Quaternion.Euler(0f, 0f, 0f));
			newBlock.transform.parent = terrain.transform;
			newBlock.BroadcastMessage("receiveId", id, SendMessageOptions.DontRequireReceiver);
			// alreadyUsed is sent only after a 0.1 second wait. The null check covers a block
			// destroyed during that wait.
			yield return new WaitForSeconds(0.1f);
			if (newBlock != null)
			{
				newBlock.BroadcastMessage("alreadyUsed", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Removes entries equal to theId from usedObjects, so that id can be loaded or placed again.
	/// </summary>
	public virtual void removeBlockId(int theId)
	{
		for (int i = 0; i < usedObjects.length; i++)
		{
			object usedId = usedObjects[i];
			if (RuntimeServices.EqualityOperator(theId, usedId))
			{
				usedObjects.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Maps darkPowerRank 0 to 4 to a name fragment and returns the matching prefab from the
	/// current biome's list. The loop does not stop at a match, so the last match wins. Any other
	/// rank, or a biome without the prefab, returns null, and spawnNewBlock then falls back to a
	/// regular block.
	/// </summary>
	public virtual GameObject checkForDarkPower(int darkPowerRank)
	{
		GameObject result = null;
		int found = default(int);
		int i = default(int);
		if (darkPowerRank == 0)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("cave-statue-fire");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		if (darkPowerRank == 1)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("ice");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		if (darkPowerRank == 2)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("hail");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		if (darkPowerRank == 3)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("fireshield");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		if (darkPowerRank == 4)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("lightning");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Same search as checkForDarkPower for light ranks 0 to 4, with their own name fragments.
	/// </summary>
	public virtual GameObject checkForLightPower(int lightPowerRank)
	{
		GameObject result = null;
		int found = default(int);
		int i = default(int);
		if (lightPowerRank == 0)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("cliff-statue-light");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		if (lightPowerRank == 1)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("cliff-statue-vine");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		if (lightPowerRank == 2)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("teleport");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		if (lightPowerRank == 3)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("divine");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		if (lightPowerRank == 4)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf("tame");
				if (found != -1)
				{
					result = terrainObjects[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Chooses a name fragment from questNum and questStage; the condition pairs never overlap, so
	/// at most one fragment applies. It returns the first prefab in the current biome whose name
	/// holds that fragment. Only then does it reset questCount to 10 and add 5 to altarCount,
	/// pushing the next altar further off.
	/// </summary>
	public virtual GameObject getQuestBlock()
	{
		MonoBehaviour.print("Started looking for a quest block...");
		int questNum = PlayerPrefs.GetInt("questNum");
		int questStage = PlayerPrefs.GetInt("questStage");
		string blockKey = null;
		if (questNum == 1 && questStage == 2 || questNum == 2 && questStage == 1)
		{
			blockKey = "hermit";
		}
		if (questNum == 2 && questStage == 3)
		{
			blockKey = "elder01";
		}
		if (questNum == 3 && questStage == 1)
		{
			blockKey = "leap";
		}
		if (questNum == 3 && questStage == 2 || questNum == 4 && questStage == 1)
		{
			blockKey = "sadwoman";
		}
		if (questNum == 4 && questStage == 2 || questNum == 5 && questStage == 1)
		{
			blockKey = "priest";
		}
		if (questNum == 5 && questStage == 2)
		{
			blockKey = "ghost";
		}
		if (questNum == 6 && questStage == 1)
		{
			blockKey = "oasis";
		}
		if (questNum == 6 && questStage == 2)
		{
			blockKey = "ghost";
		}
		if (questNum == 6 && questStage == 3)
		{
			blockKey = "elder01";
		}
		if (questNum == 7 && questStage == 1)
		{
			blockKey = "turtle";
		}
		if (questNum == 8 && questStage == 1)
		{
			blockKey = "elder01";
		}
		if (questNum == 8 && questStage == 2 || questNum == 9 && questStage == 1)
		{
			blockKey = "witch1";
		}
		if (questNum == 9 && questStage == 2 || questNum == 10 && questStage == 1)
		{
			blockKey = "witch2";
		}
		if (questNum == 10 && questStage == 2 || questNum == 11 && questStage == 1)
		{
			blockKey = "-sub";
		}
		if (questNum == 11 && questStage == 2)
		{
			blockKey = "elder01";
		}
		if (questNum == 12 && questStage == 1)
		{
			blockKey = "deer-rescue";
		}
		if (questNum == 12 && questStage == 2)
		{
			blockKey = "eagle";
		}
		if (questNum == 13 && questStage == 1)
		{
			blockKey = "altar";
		}
		GameObject result = null;
		int found = default(int);
		int i = default(int);
		// With a fragment but no match in this biome, null is returned and questCount keeps
		// falling. That is what later lets Update force the quest's biome.
		if (blockKey != null && blockKey != string.Empty)
		{
			for (i = 0; i < terrainObjects.Length; i++)
			{
				found = terrainObjects[i].name.IndexOf(blockKey);
				if (found != -1)
				{
					result = terrainObjects[i];
					questCount = 10;
					altarCount += 5;
					PlayerPrefs.SetInt("altarCount", altarCount);
					PlayerPrefs.SetInt("questCount", questCount);
					MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Found quest block: ", result.name), " - Should spawn now!"));
					return result;
				}
			}
		}
		else
		{
			MonoBehaviour.print("GOT STUCK WHEN LOOKING FOR QUEST. GAME BREAKING");
			return null;
		}
		return result;
	}

	/// <summary>
	/// Returns a biome index for Update from the same questNum and questStage pairs as
	/// getQuestBlock. Values 1 to 6 are lowered by one at the end: 1 orchard, 2 cliff, 3 swamp, 4
	/// cave, 5 snow, 6 desert. Random.Range(1, 7) gives 1 to 6, meaning any biome.
	/// </summary>
	public virtual int forceBiome()
	{
		MonoBehaviour.print("Forcing a biome to spawn next");
		int questNum = PlayerPrefs.GetInt("questNum");
		int questStage = PlayerPrefs.GetInt("questStage");
		int biome = default(int);
		if (questNum == 1 && questStage == 2 || questNum == 2 && questStage == 1)
		{
			biome = 2;
		}
		if (questNum == 2 && questStage == 3)
		{
			biome = Random.Range(1, 7);
		}
		if (questNum == 3 && questStage == 1)
		{
			biome = 2;
		}
		if (questNum == 3 && questStage == 2 || questNum == 4 && questStage == 1)
		{
			biome = 6;
		}
		if (questNum == 4 && questStage == 2 || questNum == 5 && questStage == 1)
		{
			biome = 3;
		}
		if (questNum == 5 && questStage == 2)
		{
			biome = 3;
		}
		if (questNum == 6 && questStage == 1)
		{
			biome = 6;
		}
		if (questNum == 6 && questStage == 2)
		{
			biome = 3;
		}
		if (questNum == 6 && questStage == 3)
		{
			biome = Random.Range(1, 7);
		}
		if (questNum == 7 && questStage == 1)
		{
			biome = 4;
		}
		if (questNum == 8 && questStage == 1)
		{
			biome = Random.Range(1, 7);
		}
		if (questNum == 8 && questStage == 2 || questNum == 9 && questStage == 1)
		{
			biome = 4;
		}
		if (questNum == 9 && questStage == 2 || questNum == 10 && questStage == 1)
		{
			biome = 1;
		}
		if (questNum == 10 && questStage == 2 || questNum == 11 && questStage == 1)
		{
			biome = 2;
		}
		if (questNum == 11 && questStage == 2)
		{
			biome = Random.Range(1, 7);
		}
		if (questNum == 12 && questStage == 1)
		{
			biome = 5;
		}
		if (questNum == 12 && questStage == 2)
		{
			biome = 2;
		}
		if (questNum == 13 && questStage == 1)
		{
			biome = Random.Range(1, 7);
		}
		// A pair with no rule leaves 0 here and returns -1. That matches no branch in Update, so
		// the terrain stays the same and another roll follows.
		biome--;
		return biome;
	}
}
