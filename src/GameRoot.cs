using UnityEngine;

/// <summary>
/// 游戏根类，目前作为生命周期类
/// </summary>
public class GameRoot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
