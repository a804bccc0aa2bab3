using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the leaderboard.
/// </summary>
public class ItemLeaderboard : MonoBehaviour
{
    public Text _txtName;
    public Text _txtRank;
    public Text _txtScore;

    public int rankItem;
    public string scoreItem;

    public void SetIndex(int index)
    {
    }

    public void SetData(int rank, string name, string score, bool me)
    {
        rankItem = rank;
        scoreItem = score;
        _txtRank.text = rank.ToString();
        _txtName.text = name;
        _txtScore.text = score;
    }
}
