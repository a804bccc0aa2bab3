using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's leaderboard as the menu prefab holds it, the prefab of one of its rows, and the
/// leaderboard server stand-in that the game's address points at.
/// </summary>
public static partial class Scenes
{
    const string LEADERBOARD_ITEM = "UI/Prefab/ItemLeaderboard";

    static partial void RegisterLeaderboard()
    {
        Host.RegisterPrefab(LEADERBOARD_ITEM, LeaderboardItem);
    }

    /// <summary>
    /// A leaderboard server stand-in on this machine, with scores other players posted in the
    /// game's mode (28); the game talks to it.
    /// </summary>
    public static LeaderboardServer StartLeaderboardServer(params (string name, int score)[] scores)
    {
        var server = new LeaderboardServer();
        foreach (var s in scores) server.Submit(28, s.name, s.score);
        HTTPControllerScript.URL = server.Url;
        return server;
    }

    /// <summary>
    /// The leaderboard object of the main menu, asleep until the menu opens it: the board (own rank
    /// row, list, buttons) and the change-name popup.
    /// </summary>
    static GameObject Leaderboard(Transform parent)
    {
        var board = Build.Add<LeaderboardController>("LeaderBoard", parent, false);
        var border = Build.Rect("Border", board.transform);
        Field(board, "_myBorder", border);
        Field(board, "_txtLoading", Build.Text("Text_Loading", border));
        var me = Build.Obj("MyRank", border).transform;
        foreach (var text in new[] { "_myRankTxt", "_myNameTxt", "_myScoreTxt" })
        {
            var widget = Build.Text(text.Substring(1), me);
            widget.gameObject.SetActive(false);
            Field(board, text, widget);
        }
        board.parentItem = Build.Rect("List", border).gameObject;
        Field(board, "_itemPrefabs", Resources.Load<GameObject>(LEADERBOARD_ITEM));
        Field(board, "_changeNameBtn", Build.Button("Btn_ChangeName", border, () => board.BtnClick(0), false));
        Build.Button("Btn_CloseBoard", border, () => board.BtnClick(1));
        var popup = Build.Obj("ChangeNamePopup", border, false);
        Field(board, "_changeNamePopup", popup);
        Field(board, "_changeNameField", Build.Add<InputField>("Input_Name", popup.transform));
        Build.Button("Btn_ConfirmName", popup.transform, board.UpdateName);
        return board.gameObject;
    }

    static GameObject LeaderboardItem()
    {
        var item = WindowRoot<ItemLeaderboard>("ItemLeaderboard");
        item._txtRank = Build.Text("Text_Rank", item.transform);
        item._txtName = Build.Text("Text_Name", item.transform);
        item._txtScore = Build.Text("Text_Score", item.transform);
        return Build.Wake(item.gameObject);
    }
}
