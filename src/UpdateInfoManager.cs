/*
 * Records update history in SaveData; when neither check below returns early, it also adds a
 * penalty bonus and shows a topmost dialog about it.
 */
using Main.Common;
using Main.Data;
using Main.Game;

public class UpdateInfoManager {
  public static void Execute() {
    var saveData = SaveData.Instance;

    // 最新のバージョンで更新履歴にも記録されている.
    if (saveData.IsAsNewVersion()) {
      saveData.AddUpdateHistory();
      return;
    }

    // 現在表示するものが存在しない.
    if (saveData.HasUpdateHistory()) {
      return;
    }

    saveData.AddUpdateHistory();
    saveData.AddPenaltyBonus();
    SceneData.DialogManager.ShowInfoDialog(
      TextData.Text(TextData.Label.UpdatePenaltyBonusDialogTitle),
      TextData.Text(TextData.Label.UpdatePenaltyBonusDialogMessage),
      TextData.Text(TextData.Label.OK),
      true);
  }
}
