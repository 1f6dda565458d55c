using UnityEngine;

/// <summary>
/// Has only an empty constructor and empty Start and Update, so it adds no behaviour.
/// </summary>
public class BackGroundManager : MonoBehaviour
{
    public BackGroundManager()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
