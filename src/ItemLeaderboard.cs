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

    /// <summary>
    /// Keeps the row at its index in the list's layout.
    /// </summary>
    public void SetIndex(int index)
    {
        transform.SetSiblingIndex(index);
    }

    /// <summary>
    /// Fills the row; the player's own row is shown in yellow.
    /// </summary>
    public void SetData(int rank, string name, string score, bool me)
    {
        rankItem = rank;
        scoreItem = score;
        _txtRank.text = rank.ToString();
        _txtName.text = name;
        _txtScore.text = score;
        _txtRank.color = _txtName.color = _txtScore.color = me ? Color.yellow : Color.white;
    }
}
