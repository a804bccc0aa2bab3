using UnityEngine;

public class UIGameGuide : MonoBehaviour
{
    public void Open(int step)
    {
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
