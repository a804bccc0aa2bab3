using UnityEngine;

public class UIGameContinue : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }
}
