/*
 * Picks, one call at a time, the resource path of the next map section to spawn, plus a matching
 * background decoration. InitSpawnPattern rewinds the counters and sorts the assigned Sections
 * into four difficulty buckets. Each GetCompatibleSectionName call then returns one of three
 * things: a forced transition at a difficulty boundary, a shop or orb shop, or a random bucket
 * section whose river count at its start equals the river count at the end of the last section
 * handed out. Difficulty follows the count of sections returned so far, which
 * GetBackgroundDecorationName reads too.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu]
public class MapSectionCollection : ScriptableObject {
  
  // SETTINGS

  private const string SectionPath = "SECTIONS/";
  private const string SpecialSectionPath = "SECTIONS/SPECIAL SECTIONS/";
  private const string BackgroundDecorationPath = "BACKGROUNDS/";
  /// <summary>
  /// Percent chance, tested against a roll of 0 to 99, that a river begins after a section that
  /// ended dry; it is static, so it is shared by all instances and not saved with the asset.
  /// </summary>
  public static float StartRiverPercentage = 10;
  public static float ContinueRiverPercentage = 25;
  public static string[] BackgroundDecorationNames = { "Flying Mountain 1", "Flying Mountain 2", "Flying Mountain 3", "Flying Mountain 4", "Flying Mountain 5", "Flying Mountain 6", "Flying Mountain 7" };
  public MapSection TransitionEASYtoMEDIUM;
  public MapSection TransitionMEDIUMtoHARD;
  public MapSection TransitionHARDtoEXTREME;
  public MapSection ShopEASY;
  public MapSection ShopMEDIUM;
  public MapSection ShopHARD;
  public MapSection ShopEXTREME;
  public MapSection OrbEASY;
  public MapSection OrbMEDIUM;
  public MapSection OrbHARD;
  public MapSection OrbEXTREME;
  public List<MissionPack> MissionPacks = new List<MissionPack>();

  // SpawnedSections
  public List<MapSection> Sections;

  /// <summary>
  /// Private lists are not serialized, so these buckets stay empty until InitSpawnPattern fills
  /// them.
  /// </summary>
  private List<MapSection> EASY = new List<MapSection>();
  private List<MapSection> MEDIUM = new List<MapSection>();
  private List<MapSection> HARD = new List<MapSection>();
  private List<MapSection> EXTREME = new List<MapSection>();

  /// <summary>
  /// Number of sections returned so far; it is both the index of the next section and the input to
  /// GetDifficultyForSection.
  /// </summary>
  private int spawnedSections = 0;
  private MapSection lastSpawned;
  /// <summary>
  /// Indexes where the last shop and orb shop went; a new one needs more than five sections since,
  /// so starting from 0 the earliest shop is index 6.
  /// </summary>
  private int lastShopSection = 0;
  private int lastOrbSection = 0;

  public int GetTotalKeys() {
    int keys = 0;
    foreach (MissionPack pack in MissionPacks) {
      keys += pack.GetTotalKeysEarned();
    }
    return keys;
  }

  public string GetBackgroundDecorationName() {
    // Uses the difficulty of the next section to be handed out, so the suffix switches at the same
    // thresholds as section selection.
    SectionType currentDifficulty = GetDifficultyForSection(spawnedSections);
    var name= BackgroundDecorationNames[UnityEngine.Random.Range(0,BackgroundDecorationNames.Length)];
    switch (currentDifficulty) {
      case SectionType.EASY:
        break;
      case SectionType.MEDIUM:
          name += " NIGHT";
        break;
      case SectionType.HARD:
        name += " SNOW";
        break;
      case SectionType.EXTREME:
        name += " MYSTIC";
        break;
      default:
        break;
    }
    return BackgroundDecorationPath + name;
  }

  /// <summary>
  /// Call before requesting sections and again for each new run; the lists are cleared first, so
  /// repeated calls do not add duplicates.
  /// </summary>
  public void InitSpawnPattern() {
    spawnedSections = 0;
    lastSpawned = null;
    lastShopSection = 0;
    lastOrbSection = 0;

    this.EASY.Clear();
    this.MEDIUM.Clear();
    this.HARD.Clear();
    this.EXTREME.Clear();

    // Filling the lists
    foreach (var section in this.Sections) {
      if (section == null) {
        continue;
      }
      switch (section.m_SectionType) {
        case SectionType.EASY:
          this.EASY.Add(section);
          break;

        case SectionType.MEDIUM:
          this.MEDIUM.Add(section);
          break;

        case SectionType.HARD:
          this.HARD.Add(section);
          break;

        case SectionType.EXTREME:
          this.EXTREME.Add(section);
          break;

        default:
          break;
      }
    }
  }

  public string GetCompatibleSectionName() {



    // Reseeds Unity's shared random state from the clock ticks (truncated to int) plus the count,
    // which also changes the sequence any other caller of UnityEngine.Random sees.
    UnityEngine.Random.InitState((int) System.DateTime.Now.Ticks + spawnedSections);

    // Default value
    MapSection candidate = null;

    // FORCE Transition section : easy to medium
    if (spawnedSections == GameConstants.SectionCountEASY) {
      candidate = TransitionEASYtoMEDIUM;
    }
    else if (spawnedSections == GameConstants.SectionCountEASY + GameConstants.SectionCountMEDIUM) {
      candidate = TransitionMEDIUMtoHARD;
    }
    else if (spawnedSections == GameConstants.SectionCountEASY + GameConstants.SectionCountMEDIUM + GameConstants.SectionCountHARD) {
      candidate = TransitionHARDtoEXTREME;
    }
    // Each transition is returned once, when the count lands exactly on a boundary; with example
    // counts EASY 10 and MEDIUM 15, transitions come at indexes 10 and 25.
    if (candidate != null) {
      spawnedSections++;
      lastSpawned = candidate;
      return SpecialSectionPath + candidate.name;
    }

    // Default values
    SectionType requestedDifficulty = SectionType.EASY;
    int riverOnStart = 0;
    int riverOnEnd = 0;
    int random = UnityEngine.Random.Range(0, 100);

    requestedDifficulty = GetDifficultyForSection(spawnedSections);


    // The roll is 0 to 99 and compared with <=, so a ShopPercentage of 10 matches 11 of the 100
    // values. A shop still advances the count and becomes lastSpawned, so the next section's river
    // start is read from the shop's river end.
    if (spawnedSections > (lastShopSection + 5) && UnityEngine.Random.Range(0, 100) <= GameConstants.ShopPercentage) {
      // This is a shop section
      lastShopSection = spawnedSections;

      switch (requestedDifficulty) {
        case SectionType.EASY:
          candidate = ShopEASY;
          break;
        case SectionType.MEDIUM:
          candidate = ShopMEDIUM;
          break;
        case SectionType.HARD:
          candidate = ShopHARD;
          break;
        case SectionType.EXTREME:
          candidate = ShopEXTREME;
          break;
        default:
          break;

      }
      spawnedSections++;
      lastSpawned = candidate;
      return SpecialSectionPath + candidate.name;
    }
    else if (SEC_AdManager.Instance.AdAvailableFreeMoney && spawnedSections > (lastOrbSection + 5) && UnityEngine.Random.Range(0, 100) <= GameConstants.OrbShopPercentage) {

      // This is an orb shop
      lastOrbSection = spawnedSections;

      switch (requestedDifficulty) {
        case SectionType.EASY:
          candidate = OrbEASY;
          break;
        case SectionType.MEDIUM:
          candidate = OrbMEDIUM;
          break;
        case SectionType.HARD:
          candidate = OrbHARD;
          break;
        case SectionType.EXTREME:
          candidate = OrbEXTREME;
          break;
        default:
          break;

      }
      spawnedSections++;
      lastSpawned = candidate;
      return SpecialSectionPath + candidate.name;
    }




    // Retrieve the requested river state
    if (lastSpawned != null) {
      // With nothing spawned yet, lastSpawned is null and the search starts from a river count of
      // 0.
      riverOnStart = lastSpawned.RiverCountOnEnd;
    }

    // Determine the id of the river
    if (riverOnStart == 0 && random < StartRiverPercentage) {
      riverOnEnd = 1;
    }
    if (riverOnStart == 1 && random < ContinueRiverPercentage) {
      riverOnEnd = 1;
    }
    // EXTREME sections are always requested with no river at either end, whatever the previous one
    // ended with.
    if (requestedDifficulty == SectionType.EXTREME) {
      random = -1;
      riverOnEnd = 0;
      riverOnStart = 0;
    }

    // Limit the search on the section sublist using river conditions
    List<MapSection> refList;
    switch (requestedDifficulty) {
      case SectionType.EASY:
        refList = this.EASY;
        break;

      case SectionType.MEDIUM:
        refList = this.MEDIUM;
        break;

      case SectionType.HARD:
        refList = this.HARD;
        break;

      case SectionType.EXTREME:
        refList = this.EXTREME;
        break;

      default:
        Debug.LogError("ERROR");
        return "UNDEFINED";
    }

    List<MapSection> sectionCandidatesWithCompatibleRiver = new List<MapSection>();
    foreach (var candidateSection in refList) {
      if (candidateSection.RiverCountOnStart == riverOnStart && candidateSection.RiverCountOnEnd == riverOnEnd) {
        sectionCandidatesWithCompatibleRiver.Add(candidateSection);
      }
    }

    // Only a successful pick advances the count; with no match the caller gets UNDEFINED and the
    // next call retries the same index.
    if (sectionCandidatesWithCompatibleRiver.Count > 0) {
      candidate = sectionCandidatesWithCompatibleRiver[UnityEngine.Random.Range(0, sectionCandidatesWithCompatibleRiver.Count)];

      // Prepare next request
      spawnedSections++;
      lastSpawned = candidate;

      return MapSectionCollection.SectionPath + candidate.name;
    }

    Debug.LogError("No candidate found with theses criterias : difficulty " + requestedDifficulty + " riverOnStart " + riverOnStart + " riverOnEnd " + riverOnEnd);
    return "UNDEFINED";
  }


  /// <summary>
  /// Compares the index against cumulative thresholds; with example counts 10, 15 and 20, indexes
  /// 0-9 are EASY, 10-24 MEDIUM, 25-44 HARD and 45 onward EXTREME.
  /// </summary>
  protected SectionType GetDifficultyForSection(int sectionNumber) {
    int thresold = GameConstants.SectionCountEASY;
    if (sectionNumber < thresold) {
      return SectionType.EASY;
    }
    thresold += GameConstants.SectionCountMEDIUM;

    if (sectionNumber < thresold) {
      return SectionType.MEDIUM;
    }
    thresold += GameConstants.SectionCountHARD;

    if (sectionNumber < thresold) {
      return SectionType.HARD;
    }
    return SectionType.EXTREME;
  }
}
