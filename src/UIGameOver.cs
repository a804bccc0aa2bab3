using UnityEngine;

public class UIGameOver : MonoBehaviour
{
    public GameObject SkinMark;

    public void Close()
    {
        Destroy(gameObject);
    }
}
