using UnityEngine;

public class UIGamePlay : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }
}
