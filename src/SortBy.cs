using UnityEngine;

/// <summary>
/// Component holding only a child name. Its Start and Update do nothing.
/// </summary>
public class SortBy : MonoBehaviour
{
    public string kChildName = null;

    void Start()
    {
        
    }

    void Update()
    {

    }
}
