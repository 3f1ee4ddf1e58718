/*
 * Builds display and key strings for levels and stages from their numeric ids, and maps a level id
 * to its stage.
 */
using UnityEngine;

public class ExtraManager : GameObjectSingleton<ExtraManager> {
    public const string levelAllias = "Level_";
    public const string stageAllias = "Stage_";
    
    /// <summary>
    /// Example: level 7 gives "Level_007", and the short form gives "07".
    /// </summary>
    public string GetLevelNameById(int levelId) {
        return levelAllias + GetLevelIdLongStrById(levelId);
    }

    public string GetLevelIdShortStrById(int levelId) {
        // The "00" format pads to at least two digits but never truncates, so 123 stays "123".
        return string.Format("{0:00}", levelId);
    }
    
    public string GetLevelIdLongStrById(int levelId) {
        return string.Format("{0:000}", levelId);
    }

    public string GetStageNameByLevelId(int levelId) {
        var stageId = GetStageIdStrByLevelId(levelId);
        return stageAllias + stageId;
    }
    
    public string GetStageNameById(int stageId) {
        return string.Format("{0}{1}", stageAllias, GetStageIdStr(stageId));
    }
    
    public string GetStageIdStrByLevelId(int levelId) {
        int stageId = GetStageIdByLevelId(levelId);
        return GetStageIdStr(stageId);
    }
    
    public string GetStageIdStr(int stageId) {
        return string.Format("{0:00}", stageId);
    }
    
    /// <summary>
    /// Integer division groups ids into runs of LEVELS_PER_STAGE_COUNT. With N levels per stage,
    /// levels 1 to N give stage 1 and levels N+1 to 2N give stage 2. Subtracting 1 first keeps
    /// level N in stage 1.
    /// </summary>
    public int GetStageIdByLevelId(int levelId) {
        int stageId = (levelId - 1) / Const.LEVELS_PER_STAGE_COUNT + 1;
        return stageId;
    }

    /// <summary>
    /// Covers only ids 1 through 10; any other id returns null.
    /// </summary>
    public string GetRomanIdById(int levelId) {
        switch (levelId) {
            case 1:  return "I";
            case 2:  return "II";
            case 3:  return "III";
            case 4:  return "IV";
            case 5:  return "V";
            case 6:  return "VI";
            case 7:  return "VII";
            case 8:  return "VIII";
            case 9:  return "IX";
            case 10:  return "X";
            default: return null;
        }
    }
}
