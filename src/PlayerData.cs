using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable record of all player progress, used as the saved-game data.
/// </summary>
[System.Serializable]
public class PlayerData
{
    // Stage
    public long stageMoney { get; set; }

    // User
    public int userLevel { get; set; }
    public long userWealth { get; set; }
    public long userBestWealth { get; set; }
    public long userBestScore { get; set; }
    public long userStartMoney { get; set; }
    /// <summary>
    /// One slot per level, with D.COUNT_LEVEL entries.
    /// </summary>
    public enumState[] arrayState = new enumState[D.COUNT_LEVEL];
    public enumSpecial[] arrayChar = new enumSpecial[D.COUNT_LEVEL];

    // AI
    public int aiLevel { get; set; }
    public long aiMoney { get; set; }
    public long aiStartMoney { get; set; }

    // Record
    public int countRestart { get; set; } // 플레이 횟수

    public int countGwang { get; set; } // 광 만든 횟수
    public int countHongdan { get; set; } // 홍단 만든 횟수
    public int countChungdan { get; set; } // 청단 만든 횟수
    public int countChodan { get; set; } // 초단 만든 횟수
    public int countGodori { get; set; } // 고도리 만든 횟수
    public int countPi { get; set; } // 피 갯수
    public int countMilgi { get; set; } // 밀기수
    public string startDate { get; set; } // 처음 시작한 날짜
    
    public int countRecord { get; set; } // 업적 획득 갯수
    public List<S_Record> listRecord = new List<S_Record>(); // 업적 리스트

    public string recordStartDate { get; set; } // 업적 시잔한 날짜

    public int winCount { get; set; } // 이긴 횟수
    public int drawCount { get; set; } // 비긴 횟수
    public int loseCount { get; set; } // 진 횟수
    public long winMoney { get; set; } // 쓸어 담은 돈

    public int totalPlayTime { get; set; } // 총 플레이 시간

    /// <summary>
    /// MemberwiseClone copies fields only. arrayState, arrayChar and listRecord stay the same
    /// objects in both copies, so editing their elements changes the original too.
    /// </summary>
    public PlayerData ShallowCopy()
    {
        return (PlayerData)MemberwiseClone();
    }
}
