using System;
using System.Collections.Generic;
using System.Linq;

using Main.Game;

namespace Main.Data
{
    [Serializable]
    public class SaveData
    {
        [Serializable]
        public class ClearInfo
        {
            public List<int> stageClearInfo;

            public ClearInfo()
            {
                stageClearInfo = new List<int>();
            }
        }

        static SaveData instance;

        static readonly int HintCountOfPenalty = 15;
        static readonly int HintCountOfUpdate = 5;

        /// <summary>
        /// 保持しているヒント数
        /// </summary>
        int hintItemCount;

        [field: NonSerialized]
        public event Action<bool> OnHintItemCountChange;

        public int HintItemCount
        {
            get { return hintItemCount; }
        }

        public bool HasHintItem
        {
            get { return hintItemCount > 0; }
        }

        /// <summary>
        /// 広告削除の購入をしているか
        /// </summary>
        bool hasRemoveAdsItem;

        [field: NonSerialized]
        public event Action OnRemoveAdsItemChange;

        public bool HasRemoveAdsItem
        {
            get { return hasRemoveAdsItem; }
        }

        [NonSerialized]
        int nextClickCount;

        public int NextClickCount
        {
            get
            {
                return nextClickCount;
            }

            set
            {
                nextClickCount = value;
            }
        }

        List<string> updatInfoHistory;

        public List<ClearInfo> clearInfo;
        public int useHintCount;

        public bool soundOnFlag;
        public bool reviewFlag;
        public int ClearScreenImpressionCount;

        public bool[] areaUnlockInfo = new bool[10];

        List<string> UpdateInfoHistory
        {
            get
            {
                if (updatInfoHistory == null)
                {
                    updatInfoHistory = new List<string>();
                }
                return updatInfoHistory;
            }
        }

        private SaveData()
        {
            clearInfo = new List<ClearInfo>();
            for (int i = 0; i < 10; i++)
            {
                clearInfo.Add(new ClearInfo());
            }
            hintItemCount = Constants.DefaultHintItemCount;
            useHintCount = 0;
            soundOnFlag = true;
            reviewFlag = false;

            areaUnlockInfo[0] = true;
        }

        public static SaveData Instance
        {
            get
            {
                if (instance == null)
                {
                    try
                    {
                        instance = DataSerializer.GetData<SaveData>(SaveKeySaveData, instance);
                    }
                    catch (Exception)
                    {

                    }
                    finally
                    {
                        if (instance == null)
                        {
                            instance = new SaveData();
                        }
                    }
                }

                return instance;
            }
        }

        [field: NonSerialized]
        public event Action OnAreaUnlockInfoChange;

        public static readonly string SaveKeySaveData = "1line.saveData";

        public bool IsTutorialNormalFinished { get; set; }

        public bool IsTutorialMultiLineFinished { get; set; }

        public bool IsTutorialOneWayFinished { get; set; }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Dispose()
        {
            instance = null;
        }

        public void Save()
        {
            try
            {
                DataSerializer.SetData(SaveKeySaveData, instance, true);
            }
            catch (Exception e)
            {
                GAWrapper.LogException("SaveData: " + e.StackTrace, false);
            }
        }

        public void AddHintItem(int count = 1, bool withApply = true)
        {
            hintItemCount += count;
            if (hintItemCount > 999)
            {
                hintItemCount = 999;
            }

            if (withApply)
            {
                Save();
            }

            if (OnHintItemCountChange != null)
            {
                OnHintItemCountChange(true);
            }
        }

        public void ConsumeHintItem()
        {
            if (hintItemCount == 0)
            {
                throw new InvalidOperationException("hintアイテムは所持していません");
            }
            hintItemCount--;

            if (OnHintItemCountChange != null)
            {
                OnHintItemCountChange(false);
            }
        }

        public void AddRemoveAdsItem()
        {
            hasRemoveAdsItem = true;
            if (OnRemoveAdsItemChange != null)
            {
                OnRemoveAdsItemChange();
            }
        }

        public bool IsStageClear(int areaNumber, int stageNumber)
        {
            return clearInfo[areaNumber].stageClearInfo.Contains(stageNumber);
        }

        public void UnlockAreaByItem(int areaNumber)
        {
            areaUnlockInfo[areaNumber] = true;

            if (OnAreaUnlockInfoChange != null)
            {
                OnAreaUnlockInfoChange();
            }
        }

        public void UnlockArea(int areaNumber)
        {
            if (9 < areaNumber)
            {
                return;
            }
            areaUnlockInfo[areaNumber] = true;

        }

        public bool IsAreaUnlock(int areaNumber)
        {
            if (9 < areaNumber)
            {
                return false;
            }
            return areaUnlockInfo[areaNumber];
        }

        public void AddClearInfo(int areaNumber, int stageNumber)
        {
            if (!clearInfo[areaNumber].stageClearInfo.Contains(stageNumber))
            {
                clearInfo[areaNumber].stageClearInfo.Add(stageNumber);
            }
        }

        public int GetClearCount(int areaNumber)
        {
            return clearInfo[areaNumber].stageClearInfo.Count;
        }

        public int GetClearCount()
        {
            return clearInfo.Sum(level => level.stageClearInfo.Count);
        }

        public int GetMaxClearStageNumber(int areaNumber)
        {
            int result = -1;
            foreach (var num in clearInfo[areaNumber].stageClearInfo)
            {
                if (result < num)
                {
                    result = num;
                }
            }

            return result;
        }

        public bool CanPlay(int areaNumber)
        {
#if DEBUG
            return true;
#else
            if (areaNumber == 0 || areaUnlockInfo[areaNumber])
            {
                return true;
            }

            for (int i = 0; i < areaNumber; i++)
            {
                if (clearInfo[i].stageClearInfo.Count < 25)
                {
                    return false;
                }
            }
            return true;
#endif
        }

        public bool HasUpdateHistory()
        {
            return UpdateInfoHistory.Contains(OneLine.Version.BundleVersion);
        }

        public void AddUpdateHistory()
        {
            UpdateInfoHistory.Add(OneLine.Version.BundleVersion);
            Save();
        }

        /// <summary>
        /// ペナルティボーナス
        /// </summary>
        public void AddPenaltyBonus()
        {
            AddHintItem(HintCountOfPenalty, true);
        }

        /// <summary>
        /// アップデートボーナス
        /// </summary>
        public void AddUpdateBonus()
        {
            AddHintItem(HintCountOfUpdate, true);
        }

        public bool IsAsNewVersion()
        {
            return GetClearCount() == 0;
        }
    }
}
